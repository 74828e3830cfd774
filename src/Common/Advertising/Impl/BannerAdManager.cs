/*
 * Keeps one banner ad loaded and shown while the display manager permits ads and the current scene
 * is in an allow-list, falling back through a priority list of banner controllers when one fails.
 * Each scene load records the level and then either starts a fresh load from the default
 * controller or unloads the banner. Controller callbacks (receive, fail, show, hide, leave) move
 * the State inherited from AdManagerBase and start or stop the ResponseChecker timeouts. A
 * callback that arrives in an unexpected state is ignored.
 */
using System;
using QuaneLio.Common.Advertising.API;
using QuaneLio.Common.Advertising.AdLists.Impl;
using QuaneLio.Common.Advertising.Impl.Base;
using UnityEngine;

namespace QuaneLio.Common.Advertising.Impl
{
    public class BannerAdManager : AdManagerBase, IBannerAdManager, IBannerAdControllerDelegate
    {
        private bool _bannerVisible;
        private readonly BannerAdControllerList bannerAdControllerList;
        /// <summary>
        /// Starts at -1, so before the first OnLevelWasLoaded call, ads are allowed only if the
        /// scene list contains -1.
        /// </summary>
        private int loadedLevel = -1;
        private int[] _autoLoadBannerAdsInScenes = new int[]{};
        /// <summary>
        /// When false, OnLevelWasLoaded never starts a load, but it still unloads the banner in
        /// scenes where ads are not allowed.
        /// </summary>
        public bool AutoLoadBannerAd = true;

        public BannerAdManager(IAdsDisplayManager adsDisplayManager, BannerAdControllerList bannerAdControllerList,
            int[] autoLoadBannerAdsInScenes) : base(adsDisplayManager)
        {
            if (bannerAdControllerList == null)
            {
                throw new ArgumentNullException("bannerAdControllerList");
            }
            // Must be assigned before the next call, because InitAdControllerListProvider reaches
            // the list through the AdControllerList property, which returns this field.
            this.bannerAdControllerList = bannerAdControllerList;
            InitAdControllerListProvider(bannerAdControllerList);
            // Must not be null, because ShouldDisplayAdsOnLoadedLevel passes it to Array.IndexOf,
            // which throws on a null array.
            AutoLoadBannerAdsInScenes = autoLoadBannerAdsInScenes;
            RegisterForAdsDisplayManagerEvents();
        }

        protected override AdControllerList AdControllerList
        {
            get { return bannerAdControllerList; }
        }

        public bool IsAdImpressionVisible
        {
            get { return _bannerVisible; }
        }

        private void RegisterForAdsDisplayManagerEvents()
        {
            AdsDisplayManager.AdsRemoved += HandleAdsRemoved;
        }

        #region IBannerAdManager

        public void OnLevelWasLoaded(int level)
        {
            SetLoadedLevel(level);

            if (ShouldDisplayAds())
            {
                AutoLoadBanner();
            }
            else
            {
                UnloadAd();
            }
        }

        public void ShowBanner()
        {
            if (ShouldDisplayAds())
            {
                CurrentBannerAdController.ShowBanner();
            }
        }

        public void HideBanner()
        {
            CurrentBannerAdController.HideBanner();
        }

        #endregion

        private void SetLoadedLevel(int level)
        {
            loadedLevel = level;
        }

        private void AutoLoadBanner()
        {
            if (AutoLoadBannerAd)
            {
                // While a load is pending (Loading), neither branch runs, so that load is left to
                // finish. A banner that is already loaded is destroyed and replaced by a new one
                // from the default controller.
                if (IsAdUnloaded)
                {
                    LoadFromDefaultAdControllerAd();
                }
                else if (IsAdLoaded)
                {
                    UnloadAd();
                    LoadFromDefaultAdControllerAd();
                }
            }
        }

        protected override void LoadAd()
        {
            // The timeout is armed before the request, so a controller that never calls back is
            // treated as a failure.
            ResponseChecker.StartCheckingLoadingOperation();
            CurrentBannerAdController.LoadBanner();
        }

        private bool ShouldDisplayAds()
        {
            return AdsDisplayManager.ShouldDisplayAds && ShouldDisplayAdsOnLoadedLevel(loadedLevel);
        }

        private bool ShouldDisplayAdsOnLoadedLevel(int level)
        {
            // IndexOf returns -1 when the level is absent. For scenes {1, 3}, level 3 gives index
            // 1 (allowed) and level 2 gives -1 (not allowed).
            return Array.IndexOf(AutoLoadBannerAdsInScenes, level) >= 0;
        }

        public void OnApplicationPause(bool applicationPaused)
        {
            if (applicationPaused)
            {
                HideBanner();
            }
            else
            {
                // ShowBanner rechecks ShouldDisplayAds, so resuming in a scene without ads keeps
                // the banner hidden.
                ShowBanner();
            }
        }

        #region BannerAdControllerProvider Delegate

        public void OnReceiveAd()
        {
            AdLoaderLogger("OnReceiveAd ()");
            // Only a reply to a pending load counts. A late reply after an unload finds State
            // Unloaded and is dropped.
            if (State == AdState.Loading)
            {
                ResponseChecker.StopCheckingLoadingOperation();
                SetLoadedState();
                if (ShouldDisplayAds())
                {
                    // The showing timeout runs until OnAdShown stops it.
                    ResponseChecker.StartCheckingShowingOperation();
                    ShowBanner();
                }
            }
        }

        public void OnFailedToReceiveAd(string err)
        {
            AdLoaderLogger("OnFailedToReceiveAd () " + err);
            if (State == AdState.Loading)
            {
                ResponseChecker.StopCheckingLoadingOperation();
                // Unloads, then either tries the next controller at once or, when the current
                // controller is the last one, returns to the default controller after the 60,000
                // ms reload delay.
                RetryLoadingAdAfterAnError();
            }
        }

        public void OnLeaveApplication()
        {
            AdLoaderLogger("OnLeaveApplication ()");
            // Leaving the app while a banner is loaded is reported to the display manager as a
            // click on that banner.
            if (State == AdState.Loaded)
            {
                NotifyLatestAdClick();
            }
        }

        public void OnAdShown()
        {
            // Visibility is recorded even outside Loaded, so IsAdImpressionVisible follows
            // whatever the controller reports.
            SetBannerVisible(true);
            AdLoaderLogger("OnAdShown ()");
            if (State == AdState.Loaded)
            {
                ResponseChecker.StopCheckingShowingOperation();
            }
        }

        public void OnAdHidden()
        {
            SetBannerVisible(false);
            AdLoaderLogger("OnAdHidden ()");
        }

        #endregion

        private void HandleAdsRemoved(System.Object sender, EventArgs e)
        {
            // Any ads-removed signal from the display manager tears down the banner.
            UnloadAd();
        }

        protected override void UnloadAd()
        {
            // Stops the load and show timeouts first so neither can fire a retry against a banner
            // that has already been destroyed.
            ResponseChecker.StopCheckingLoadingOperation();
            ResponseChecker.StopCheckingShowingOperation();
            HideBanner();
            CurrentBannerAdController.DestroyBanner();
            // Sets State to Unloaded, which lets AutoLoadBanner start a new load right after this
            // call.
            base.UnloadAd();
        }

        #region Abstract Methods

        protected override bool ShouldLoadAd
        {
            // Evaluated by the base coroutine after its delay, so leaving an allowed scene during
            // that wait cancels the load.
            get { return base.ShouldLoadAd && ShouldDisplayAds(); }
        }

        protected override bool ShouldTryToReloadAdWhenLastAttemptWasNotAllowed
        {
            // A refused load is not retried; the next allowed OnLevelWasLoaded starts a new one.
            get { return false; }
        }

        protected override double ReloadDelayInMilliseconds
        {
            // 60,000 ms is the wait before reloading from the default controller, after the last
            // controller fails or no connection is found.
            get { return 60 * 1000; }
        }
        
        #endregion

        #region Getters e Setters

        public IBannerAdController CurrentBannerAdController
        {
            // Follows the list's current entry, which the base class advances on failure, so it
            // can change between calls.
            get { return bannerAdControllerList.CurrentAdController; }
        }

        public int[] AutoLoadBannerAdsInScenes
        {
            get { return _autoLoadBannerAdsInScenes; }
            set { _autoLoadBannerAdsInScenes = value; }
        }
        #endregion

        private void SetBannerVisible(bool visible)
        {
            AdLoaderLogger("SetBannerVisible " + visible);
            _bannerVisible = visible;
        }

        #region IAdManager implementation

        /// <summary>
        /// These explicit IAdManager members forward to the base-class properties.
        /// </summary>
        bool IAdManager.IsAdLoaded
        {
            get { return IsAdLoaded; }
        }

        bool IAdManager.IsAdUnloaded
        {
            get { return IsAdUnloaded; }
        }

        IAdController IAdManager.CurrentAdController
        {
            get { return CurrentAdController; }
        }

        #endregion
    }
}
