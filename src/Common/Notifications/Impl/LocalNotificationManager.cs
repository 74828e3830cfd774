/*
 * Abstract MonoBehaviour base for platform notification managers. It persists across scene loads
 * and exposes Unity's Awake, Start, Update and pause messages as virtual methods.
 */
using System;
using System.Collections.Generic;
using QuaneLio.Common.Notifications.API;
using UnityEngine;

namespace QuaneLio.Common.Notifications.Impl
{
    public abstract class LocalNotificationManager : MonoBehaviour, ILocalNotificationManager
    {
        public event EventHandler AppLaunchedByLocalNotification;
        
        public abstract void CancelAllNotifications();

        public abstract void ScheduleLocalNotifications(IList<LocalNotificationMetadata> notificationsMetadata);

        public abstract void HandleAppStarted();
        public abstract void HandleAppResumed();
        public abstract void HandleAppPaused();
        public abstract void HandleAppQuit();

        /// <summary>
        /// Raises AppLaunchedByLocalNotification; only subclasses can call it.
        /// </summary>
        protected virtual void OnAppLaunchedByLocalNotification(EventArgs e)
        {
            if (AppLaunchedByLocalNotification != null)
            {
                AppLaunchedByLocalNotification(this, e);
            }
        }

        /// <summary>
        /// Subclasses that override this should call base.Awake to keep the object across scenes,
        /// as the Android manager does.
        /// </summary>
        protected virtual void Awake()
        {
            DontDestroyOnLoad(gameObject);
        }

        protected virtual void Start() { }

        protected virtual void Update() { }

        protected virtual void OnApplicationPause(bool applicationPaused) { }
    }
}
