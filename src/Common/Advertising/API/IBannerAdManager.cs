/*
 * Banner manager adding level-load and pause hooks, show and hide, and a settable int array naming
 * scenes for auto-loading banners.
 */
using QuaneLio.Common.Advertising.Impl;

namespace QuaneLio.Common.Advertising.API
{
	public interface IBannerAdManager : IAdManager, IAdVisibilitityProvider
	{
        void OnLevelWasLoaded(int level);
        void OnApplicationPause(bool applicationPaused);

        int[] AutoLoadBannerAdsInScenes { get; set; }
        IBannerAdController CurrentBannerAdController { get; }

        void ShowBanner();

        void HideBanner();
	}
}
