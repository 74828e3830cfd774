/*
 * Gives the AdMob network a banner and an interstitial ad unit id for each of Android and iOS,
 * each as a fixed string. The class holds no state, so every instance returns the same ids.
 */
using QuaneLio.Common.Advertising.AdMob.API;

namespace QuaneLio.Games.CasualMahjong.Advertising.AdMob
{
	public class CasualMahjongAdMobUnitIDsProvider : IAdMobUnitIDsProvider
	{
		public CasualMahjongAdMobUnitIDsProvider ()
		{
		}

		public string AdMobAndroidBannerAdUnitID
		{
			get
			{
				return "YOUR_ADMOB_ANDROID_BANNER_AD_UNIT_ID";
			}
		}
		
		public string AdMobAndroidInterstitialAdUnitID
		{
			get
			{
				return "YOUR_ADMOB_ANDROID_INTERSTITIAL_AD_UNIT_ID";
			}
		}
		
		public string AdMobiOSBannerAdUnitID
		{
			get
			{
				return "YOUR_ADMOB_IOS_BANNER_AD_UNIT_ID";
			}
		}
		
		public string AdMobiOSInterstitialAdUnitID
		{
			get
			{
				return "YOUR_ADMOB_IOS_INTERSTITIAL_AD_UNIT_ID";
			}
		}
	}
}
