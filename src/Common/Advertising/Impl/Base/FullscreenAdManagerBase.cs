/*
 * Manages one full-screen ad at a time on top of AdManagerBase: it loads an ad, shows it only on
 * request, freezes game time while it is on screen, and loads the next one once it is dismissed.
 * Controller callbacks drive the sequence receive, present, dismiss, and each step stops the
 * previous ResponseChecker timeout and starts the next. Dismissal reloads from the default
 * controller after the configured delay, and a refused load is retried after that same delay.
 * Listeners learn of present, dismiss and click through three events.
 */
using System;
using QuaneLio.Common.Utils;
using QuaneLio.Common.Timing.Impl;
using QuaneLio.Common.Advertising.API;
using QuaneLio.Common.Advertising.AdLists.Impl;
using UnityEngine;

namespace QuaneLio.Common.Advertising.Impl.Base
{
    public abstract class FullscreenAdManagerBase : AdManagerBase, IInterstitialAdManager, IInterstitialAdControllerDelegate
    {
        private bool _fullscreenAdVisible;
        /// <summary>
        /// Time.timeScale as it was at construction. Every hide restores this value, not whatever
        /// the scale was just before the ad appeared.
        /// </summary>
        private readonly float defaultTimeScale;
        private readonly double reloadDelayInMilliseconds;
        private readonly InterstitialAdControllerList interstitialAdControllerList;

        protected FullscreenAdManagerBase(IAdsDisplayManager adsDisplayManager,
            InterstitialAdControllerList interstitialAdControllerList, double reloadDelayInMilliseconds)
            : base(adsDisplayManager)
        {
            if (interstitialAdControllerList == null)
            {
                throw new ArgumentNullException("interstitialAdControllerList");
            }
            this.interstitialAdControllerList = interstitialAdControllerList;
            InitAdControllerListProvider(interstitialAdControllerList);
            defaultTimeScale = Time.timeScale;
            this.reloadDelayInMilliseconds = reloadDelayInMilliseconds;
        }

        #region ADs Delegate events
        public event EventHandler PresentScreenInterstitial;
        public event EventHandler DismissScreenInterstitial;
        public event EventHandler ClickedInterstitial;

        protected virtual void OnPresentScreenInterstitial(EventArgs e)
        {
            if (PresentScreenInterstitial != null)
            {
                PresentScreenInterstitial(this, e);
            }
        }
        protected virtual void OnDismissScreenInterstitial(EventArgs e)
        {
            if (DismissScreenInterstitial != null)
            {
                DismissScreenInterstitial(this, e);
            }
        }
        protected virtual void OnClickedInterstitial(EventArgs e)
        {
            if (ClickedInterstitial != null)
            {
                ClickedInterstitial(this, e);
            }
        }
        #endregion

        #region IFullscreenAdManager Members

        public void TryLoadAd()
        {
            // Public entry point that starts a load from the current controller with no delay.
            TryLoadAd(LoadDelayInMilliseconds);
        }

        public void ShowInterstitialAd()
        {
            // Does nothing unless an ad is already loaded. The showing timeout runs until
            // HandlePresentScreenInterstitial stops it.
            if (IsAdLoaded)
            {
                ResponseChecker.StartCheckingShowingOperation();
                CurrentInterstitialAdController.ShowInterstitial();
            }
        }

        #endregion

        public IInterstitialAdController CurrentInterstitialAdController
        {
            get { return interstitialAdControllerList.CurrentAdController; }
        }

        protected override AdControllerList AdControllerList
        {
            get { return interstitialAdControllerList; }
        }

        protected override void LoadAd()
        {
            ResponseChecker.StartCheckingLoadingOperation();
            CurrentInterstitialAdController.LoadInterstitial();
        }

        #region Abstract methods

        protected override bool ShouldTryToReloadAdWhenLastAttemptWasNotAllowed
        {
            // While ads are refused, for example when disabled, the manager keeps retrying after
            // every reload delay.
            get { return true; }
        }

        protected override double ReloadDelayInMilliseconds
        {
            get { return reloadDelayInMilliseconds; }
        }

        #endregion

        #region Ad Controller Delegate Implementation

        public bool IsAdImpressionVisible
        {
            get { return _fullscreenAdVisible; }
        }

        public void HandleReceiveAdInterstitial()
        {
            AdLoaderLogger("HandleReceiveAdInterstitial ()");
            // Unlike a banner, a received ad is only marked Loaded and waits for
            // ShowInterstitialAd.
            if (State == AdState.Loading)
            {
                ResponseChecker.StopCheckingLoadingOperation();
                SetLoadedState();
            }
        }

        public void HandleFailedToReceiveAdInterstitial(string err)
        {
            AdLoaderLogger("HandleFailedToReceiveAdInterstitial ()");
            if (State == AdState.Loading)
            {
                ResponseChecker.StopCheckingLoadingOperation();
                RetryLoadingAdAfterAnError();
            }
        }

        public virtual void HandlePresentScreenInterstitial()
        {
            // Visibility and the time freeze are applied before the state check, so time stops
            // even if this callback arrives outside Loaded.
            SetFullscreenAdVisible(true);
            AdLoaderLogger("HandlePresentScreenInterstitial ()");
            if (State == AdState.Loaded)
            {
                OnPresentScreenInterstitial(EventArgs.Empty);
                ResponseChecker.StopCheckingShowingOperation();
                // The dismissing timeout runs until HandleDismissScreenInterstitial stops it.
                ResponseChecker.StartCheckingDismissingOperation();
            }
        }

        public virtual void HandleDismissScreenInterstitial()
        {
            SetFullscreenAdVisible(false);
            AdLoaderLogger("HandleDismissScreenInterstitial ()");
            if (State == AdState.Loaded)
            {
                ResponseChecker.StopCheckingDismissingOperation();
                // ReloadAd runs before DismissScreenInterstitial is raised, so listeners see State
                // Unloaded with the next load already scheduled.
                ReloadAd();
                OnDismissScreenInterstitial(EventArgs.Empty);
            }
        }

        public virtual void HandleClickedInterstitial()
        {
            // A click restores the time scale and is reported for the current controller whatever
            // the State.
            SetFullscreenAdVisible(false);
            AdLoaderLogger("HandleClickedInterstitial ()");
            NotifyLatestAdClick();
            OnClickedInterstitial(EventArgs.Empty);
        }

        #endregion

        protected void SetFullscreenAdVisible(bool visible)
        {
            AdLoaderLogger("SetFullscreenAdVisible " + visible);
            _fullscreenAdVisible = visible;
            if (_fullscreenAdVisible)
            {
                // A scale of zero stops time-based gameplay while the ad covers the screen.
                Time.timeScale = 0;
            }
            else
            {
                Time.timeScale = defaultTimeScale;
            }
        }

        #region IAdManager implementation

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
