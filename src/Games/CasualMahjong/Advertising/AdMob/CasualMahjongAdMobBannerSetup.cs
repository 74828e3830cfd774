/*
 * Fixes this game's AdMob banner to the Medium type, laid out at Center, while the landscape flag
 * is passed unchanged to the base setup.
 */
using QuaneLio.Common.Advertising.AdMob.Impl;

namespace QuaneLio.Games.CasualMahjong.Advertising.AdMob
{
	public class CasualMahjongAdMobBannerSetup : AdMobBannerSetup
	{
		public CasualMahjongAdMobBannerSetup(bool landscapeOrientation) : base(landscapeOrientation)
		{
		}

		public override AdmobAd.BannerAdType BannerAdType
		{
			get
			{
				return AdmobAd.BannerAdType.Medium;
			}
		}

		public override AdmobAd.AdLayout AdLayout
		{
			get
			{
				return AdmobAd.AdLayout.Center;
			}
		}
	}
}
