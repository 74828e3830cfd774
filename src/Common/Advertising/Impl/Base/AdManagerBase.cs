/*
 * Runs the load lifecycle shared by banner and full-screen ad managers, built around a State that
 * moves between Unloaded, Loading and Loaded, a delayed load coroutine, and fallback through an
 * ordered list of ad controllers. TryLoadAd starts the coroutine. The coroutine checks the state,
 * waits, rechecks ShouldLoadAd and sets Loading, then asks the subclass's LoadAd to request an ad
 * if the Internet is reachable. Failures and timeouts unload the ad and move to the next
 * controller, or back to the default one after the subclass's reload delay once the list is
 * exhausted.
 */
using UnityEngine;
using System;
using QuaneLio.Common.Utils;
using QuaneLio.Common.Timing.Impl;
using QuaneLio.Common.Advertising.API;
using QuaneLio.Common.Advertising.AdLists.Impl;

namespace QuaneLio.Common.Advertising.Impl.Base
{
    public abstract class AdManagerBase : IAdControllerDelegate, IAdControllerResponseCheckerDelegate
    {
        /// <summary>
        /// A zero wait, used for first loads and for moving to the next controller.
        /// </summary>
        protected const double LoadDelayInMilliseconds = 0;

        protected readonly IAdsDisplayManager AdsDisplayManager;

        protected AdState State;

        /// <summary>
        /// Created in the constructor with this manager as its delegate. Subclasses start and stop
        /// its load, show and dismiss timeouts.
        /// </summary>
        protected AdManagerResponseCheckerHelper ResponseChecker;

        protected AdManagerBase(IAdsDisplayManager adsDisplayManager)
        {
            if (adsDisplayManager == null)
            {
                throw new ArgumentNullException("adsDisplayManager");
            }
            AdsDisplayManager = adsDisplayManager;
            InitResponseChecker();
        }

        protected void InitAdControllerListProvider(AdControllerList adControllerList)
        {
            // Init is called on the overridden AdControllerList property, so the subclass must
            // store its list before calling this.
            AdControllerList.Init(this);
        }

        private void InitResponseChecker()
        {
            ResponseChecker = new AdManagerResponseCheckerHelper(this);
        }

        protected bool TryLoadAd(double delayInMilliseconds)
        {
            try
            {
                new Task(LoadAd(delayInMilliseconds), true);
                return true;
            }
            catch (InvalidAdStateException e)
            {
                // An InvalidAdStateException reaching this point is logged and answered with
                // ReloadAd, and false is returned.
                ExceptionLogger.Log(e);
                ReloadAd();
            }
            return false;
        }

        private System.Collections.IEnumerator LoadAd(double delayInMilliseconds)
        {
            // A second load while one is pending or loaded is refused; the exception is thrown
            // from inside the coroutine body.
            if (State != AdState.Unloaded)
            {
                throw new InvalidAdStateException(MakeInvalidStateMessage(AdState.Unloaded, State));
            }

            AdLoaderLogger ("LoadAd () delayInUnitySeconds:" + TimeHelper.MillisecondsToSeconds(delayInMilliseconds));
            yield return new WaitForSeconds(TimeHelper.MillisecondsToSeconds(delayInMilliseconds));
            
			// Rechecked after the wait, since ads may have been disabled or the scene changed in
			// the meantime.
			if (ShouldLoadAd) 
			{
				// Set before the connectivity check, so any other load attempt started meanwhile
				// fails the Unloaded check.
				State = AdState.Loading;
                yield return LoadAdWhenConnected();
            } else {
                HandleShouldNotLoadAd ();
            }
        }

        private Task LoadAdWhenConnected()
        {
            return InternetConnectivityChecker.CheckConnectivity(delegate (bool isConnected) {
                if (isConnected) {
                    LoadAd ();
                } else {
                    AdLoaderLogger ("Not connected to the Internet...");
                    // With no connection, the ad is unloaded and retried from the default
                    // controller after the reload delay.
                    ReloadAd ();
                }
            });
        }

        private void HandleShouldNotLoadAd()
        {
            AdLoaderLogger("Not allowed to load a new Ad.");
            if (ShouldTryToReloadAdWhenLastAttemptWasNotAllowed) {
                ReloadAd ();
            } else {
                AdLoaderLogger("Stopped trying to load Ad.");
            }
        }

        private string MakeInvalidStateMessage(AdState expected, AdState actual)
        {
            return string.Format("Invalid state received (expected:{0}, actual:{1}).", expected, actual);
        }

        protected void ReloadAd ()
        {
            // Unloading first resets State to Unloaded, which the next load requires.
            UnloadAd ();
            ReloadFromDefaultAdControllerAd();
        }

        #region IAdControllerDelegate members

        public void NotifyAdControllerNotResponding()
        {
            // A timeout reported by the response checker is handled exactly like a failed load.
            RetryLoadingAdAfterAnError();
        }

        #endregion

        #region Control Depending on Ad Network AdControllers List

        protected void RetryLoadingAdAfterAnError()
        {
            UnloadAd();
            // Example with controllers [A, B, C]: a failure on A retries B with no delay, a
            // failure on B retries C, and a failure on C goes back to the default controller after
            // ReloadDelayInMilliseconds.
            if (AdControllerList.IsLastAdController(CurrentAdController))
            {
                ReloadFromDefaultAdControllerAd();
            }
            else
            {
                RetryLoadingFromNextAdControllerAd();
            }
        }

        protected void LoadFromDefaultAdControllerAd()
        {
            AdControllerList.SetDefaultAdController();
            TryLoadAd(LoadDelayInMilliseconds);
        }

        private void ReloadFromDefaultAdControllerAd()
        {
            AdControllerList.SetDefaultAdController();
            TryLoadAd(ReloadDelayInMilliseconds);
        }

        private void RetryLoadingFromNextAdControllerAd()
        {
            AdControllerList.SetNextAdController();
            TryLoadAd(LoadDelayInMilliseconds);
        }

        #endregion

        /// <summary>
        /// A pending load (Loading) counts as neither loaded nor unloaded.
        /// </summary>
        public bool IsAdLoaded
        {
            get { return State == AdState.Loaded; }
        }

        public bool IsAdUnloaded
        {
            get { return State == AdState.Unloaded; }
        }

        #region Abstract methods

        protected abstract void LoadAd();
        protected abstract AdControllerList AdControllerList { get; }
        protected virtual bool ShouldLoadAd
        {
            // Subclasses extend this with their own conditions; BannerAdManager adds the scene
            // check.
            get { return State == AdState.Unloaded && AdsDisplayManager.ShouldDisplayAds; }
        }

        protected abstract bool ShouldTryToReloadAdWhenLastAttemptWasNotAllowed { get; }
        protected abstract double ReloadDelayInMilliseconds { get; }
        #endregion

        public IAdController CurrentAdController
        {
            get { return AdControllerList.CurrentAdController; }
        }

        /// <summary>
        /// Overrides must call this base version so State returns to Unloaded; otherwise later
        /// loads are refused.
        /// </summary>
        protected virtual void UnloadAd()
        {
            SetUnloadedState();
        }

        protected void SetUnloadedState()
        {
            State = AdState.Unloaded;
        }

        protected void SetLoadedState()
        {
            State = AdState.Loaded;
        }

        protected void NotifyLatestAdClick()
        {
            // Reports the current controller's network and ad type, so it must run before the
            // controller list moves on.
            AdsDisplayManager.NotifyAdClicked(new Advertisement(CurrentAdController.AdNetwork, CurrentAdController.AdvertisementType));
        }

        protected void AdLoaderLogger(string message)
        {
        }
    }
}
