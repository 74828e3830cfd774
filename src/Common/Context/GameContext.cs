using QuaneLio.Common.Advertising.API;
using QuaneLio.Common.Analytics;
using QuaneLio.Common.App;
using QuaneLio.Common.Audio.Impl;
using QuaneLio.Common.BL.API.SocialFacebook;
using QuaneLio.Common.BL.Impl.SocialFacebook;
using QuaneLio.Common.Lifecycle.API;
using QuaneLio.Common.Localization;
using QuaneLio.Common.Score.API;
using QuaneLio.Common.UI.Impl;
using UnityEngine;

namespace QuaneLio.Common.Context
{
    /// <summary>
    /// The game's shared services, built once when the context wakes and kept across scene loads.
    /// Subclasses supply the application, the advertising and audio managers and the screen
    /// orientation.
    /// </summary>
    public abstract class GameContext : MonoBehaviour
    {
        protected abstract IApplication MakeApplication(LocaleHelper localeHelper);

        protected abstract IAdvertisingManager MakeAdvertisingManager();

        protected abstract AudioManagerBase MakeAudioManager();

        protected abstract void SetupScreenOrientation();

        protected abstract IAdVisibilitityProvider AdVisibilitityProvider { get; }

        /// <summary>
        /// Builds the services in the order they depend on each other: the application reads the
        /// locale, Facebook the score manager (and its stored best), the advertising manager the orientation, the GUI
        /// helper the audio manager.
        /// </summary>
        public virtual void Awake()
        {
            DontDestroyOnLoad(gameObject);

            LocaleHelper = new LocaleHelper();
            Application = MakeApplication(LocaleHelper);

            // Facebook learns the stored best from the update that Init raises.
            ScoreManager = new QuaneLio.Common.Score.Impl.ScoreManager();
            FacebookManager = new FacebookManager(ScoreManager);
            ScoreManager.Init();

            LeaderboardManager = new InvitablePlayersLeaderboardManager(FacebookManager);
            AppLifecycleManager = QuaneLio.Common.Lifecycle.Impl.AppLifecycleManager.Make();
            GoogleAnalyticsManager = new GoogleAnalyticsManager(Application);

            SetupScreenOrientation();

            AdvertisingManager = MakeAdvertisingManager();
            AdvertisingManager.Init();

            var audioManager = MakeAudioManager();
            GUIHelper = new GUIHelper(audioManager);
        }

        public virtual void Start()
        {
        }

        public virtual void OnApplicationPause(bool applicationPaused)
        {
            AdvertisingManager.OnApplicationPause(applicationPaused);
        }

        /// <summary>
        /// Unity calls this on live objects after each scene load.
        /// </summary>
        private void OnLevelWasLoaded(int level)
        {
            AdvertisingManager.OnLevelWasLoaded(level);
        }

        public IApplication Application { get; private set; }

        public LocaleHelper LocaleHelper { get; private set; }

        public IScoreManager ScoreManager { get; private set; }

        public FacebookManager FacebookManager { get; private set; }

        public IInvitablePlayersLeaderboardManager LeaderboardManager { get; private set; }

        public IAppLifecycleManager AppLifecycleManager { get; private set; }

        public GoogleAnalyticsManager GoogleAnalyticsManager { get; private set; }

        public IAdvertisingManager AdvertisingManager { get; private set; }

        public GUIHelper GUIHelper { get; private set; }

        public AdsAnalyticsManager AdsAnalyticsManager { get; protected set; }
    }
}
