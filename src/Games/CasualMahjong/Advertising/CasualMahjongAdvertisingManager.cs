/*
 * Tunes the shared advertising manager for this game: test mode is off, no scene auto-loads
 * banners by default, and ads are blocked for one hour. Interstitials go through an
 * InterstitialAdManager that reloads after four minutes.
 */
using QuaneLio.Common.Advertising.API;
using QuaneLio.Common.Advertising.AdLists.Impl;
using QuaneLio.Common.Advertising.Impl.Base;
using QuaneLio.Common.Advertising.Impl;

namespace QuaneLio.Games.CasualMahjong.Advertising
{
	public class CasualMahjongAdvertisingManager : AdvertisingManagerBase
	{
		public CasualMahjongAdvertisingManager(CasualMahjongAdNetworkListProvider provider,
			bool landscapeOrientation) : base(provider, landscapeOrientation, false)
		{
		}

		protected override bool TestMode
		{
			get
			{
				return false;
			}
		}
		
		protected override int[] AutoLoadBannerAdsInScenes
		{
			get
			{
				// Empty here. CasualMahjongContext sets scene 3 on the banner manager when the
				// display settings allow banners.
				return new int[] {}; // 0 Based.
			}
		}
		
		protected override double AdsBlockingPeriodInMilliseconds
		{
			get
			{
				// 60 * 60 * 1000
				return 3600000;
			}
		}
		
		protected override double InterstitialAdsReloadDelayInMilliseconds
		{
			get
			{
				// 4 * 60 * 1000
				return 240000;
			}
		}

		protected override IInterstitialAdManager MakeInterstitialAdManager(
			IAdsDisplayManager adsDisplayManager,
			InterstitialAdControllerList interstitialAdControllerList)
		{
			// Reuses InterstitialAdsReloadDelayInMilliseconds, so the 240000 ms delay is defined
			// in one place.
			return new InterstitialAdManager(adsDisplayManager, interstitialAdControllerList, 
				InterstitialAdsReloadDelayInMilliseconds);
		}
	}
}
