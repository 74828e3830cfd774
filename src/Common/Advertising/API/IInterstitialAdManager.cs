/*
 * Interstitial manager: events for presenting, dismissing and clicking, a load attempt, showing,
 * and the current controller, plus inherited load and visibility flags.
 */
using System;
using QuaneLio.Common.Advertising.Impl;

namespace QuaneLio.Common.Advertising.API
{
	public interface IInterstitialAdManager : IAdManager, IAdVisibilitityProvider
	{
        event EventHandler PresentScreenInterstitial;
        event EventHandler DismissScreenInterstitial;
        event EventHandler ClickedInterstitial;

        void TryLoadAd();

        void ShowInterstitialAd();

        IInterstitialAdController CurrentInterstitialAdController { get; }

    }
}
