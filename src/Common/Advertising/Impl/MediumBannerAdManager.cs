/*
 * Full-screen manager for ads that the app closes itself: NotifyInterstitialDismissed hides and
 * destroys the current ad, then runs the usual dismiss handling, which restores the time scale and
 * reloads. Every controller in its list must implement IManualInterstitialAdController; otherwise
 * the cast gives null and these calls throw NullReferenceException.
 */
using UnityEngine;
using QuaneLio.Common.Advertising.API;
using QuaneLio.Common.Advertising.AdLists.Impl;
using QuaneLio.Common.Advertising.Impl.Base;

namespace QuaneLio.Common.Advertising.Impl
{
    public class MediumBannerAdManager : FullscreenAdManagerBase, IManualInterstitialAdManager
    {
        public MediumBannerAdManager
            (IAdsDisplayManager adsDisplayManager, InterstitialAdControllerList interstitialAdControllerList,
            double reloadDelayInMilliseconds)
            : base(adsDisplayManager, interstitialAdControllerList, reloadDelayInMilliseconds)
        {
        }

        public void NotifyInterstitialDismissed()
        {
            CurrentManualInterstitialAdController.HideInterstitial();
            CurrentManualInterstitialAdController.DestroyInterstitial();
            HandleDismissScreenInterstitial();
        }

        public Vector2 GetInterstitialSize()
        {
            return CurrentManualInterstitialAdController.GetInterstitialSize();
        }

        IManualInterstitialAdController CurrentManualInterstitialAdController
        {
            get { return CurrentInterstitialAdController as IManualInterstitialAdController; }
        }
    }
}
