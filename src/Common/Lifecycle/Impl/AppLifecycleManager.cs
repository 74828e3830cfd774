/*
 * Turns Unity's start, pause, resume and quit callbacks into .NET events on one persistent object.
 * Make creates the GameObject on first use, and Awake keeps it alive across scene loads.
 * AppStarted fires once, from Unity's Start, so handlers added after that frame never receive it.
 */
using System;
using QuaneLio.Common.Lifecycle.API;
using UnityEngine;

namespace QuaneLio.Common.Lifecycle.Impl
{
    public class AppLifecycleManager : MonoBehaviour, IAppLifecycleManager
    {
        public event EventHandler AppStarted;

        public event EventHandler AppResumed;

        public event EventHandler AppPaused;

        public event EventHandler AppQuit;

        private static AppLifecycleManager instance;

        private void Awake()
        {
            DontDestroyOnLoad(gameObject);
        }

        private void Start()
        {
            OnAppStarted(EventArgs.Empty);
        }

        /// <summary>
        /// Unity passes true when the app goes to the background and false when it returns, which
        /// maps to AppPaused and AppResumed.
        /// </summary>
        private void OnApplicationPause(bool applicationPaused)
        {
            if (applicationPaused)
            {
                OnAppPaused(EventArgs.Empty);
            }
            else
            {
                OnAppResumed(EventArgs.Empty);
            }
        }

        private void OnApplicationQuit()
        {
            OnAppQuit(EventArgs.Empty);
        }

        protected virtual void OnAppStarted(EventArgs e)
        {
            if (AppStarted != null)
            {
                AppStarted(this, e);
            }
        }

        protected virtual void OnAppResumed(EventArgs e)
        {
            if (AppResumed != null)
            {
                AppResumed(this, e);
            }
        }

        protected virtual void OnAppPaused(EventArgs e)
        {
            if (AppPaused != null)
            {
                AppPaused(this, e);
            }
        }

        protected virtual void OnAppQuit(EventArgs e)
        {
            if (AppQuit != null)
            {
                AppQuit(this, e);
            }
        }
        
        public static AppLifecycleManager Make()
        {
            // Instance is assigned only here, so a component added in any other way is not the one
            // returned.
            if (instance == null)
            {
                var go = new GameObject("AppLifecycleManager");
                instance = go.AddComponent<AppLifecycleManager>();
            }
            return instance;
        }
    }
}
