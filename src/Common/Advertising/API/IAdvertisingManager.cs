/*
 * Top-level advertising facade offering Init, interstitial display, banner show and hide, and
 * enabling or disabling ads. It also exposes the display, banner and interstitial managers with
 * their current controllers, and takes level-load and pause callbacks as methods.
 */
using QuaneLio.Common.Advertising.AdMob.API;
using UnityEngine;

namespace QuaneLio.Common.Advertising.API
{
	public interface IAdvertisingManager
	{
		void Init();

		void ShowInterstitialAd();

        void OnLevelWasLoaded(int level);

        void OnApplicationPause(bool applicationPaused);

		/// <summary>
		/// Callers that omit the reload argument pass true.
		/// </summary>
		void EnableAllAds(bool reload=true);

		void DisableAllAds();

        void DisableBlockingPeriod();

        IAdsDisplayManager AdsDisplayManager { get; }

        IBannerAdManager BannerAdManager { get; }

        IInterstitialAdManager InterstitialAdManager { get; }

        IBannerAdController CurrentBannerAdController { get; }

        IInterstitialAdController CurrentInterstitialAdController { get; }

        bool BannerAllowed { get; }

        void ShowBanner();

        void HideBanner();
	}
}
