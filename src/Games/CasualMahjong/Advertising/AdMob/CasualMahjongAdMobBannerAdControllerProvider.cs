/*
 * Makes the AdMob banner controller provider use this game's banner setup, passing the orientation
 * flag through to a new CasualMahjongAdMobBannerSetup each time a setup is made.
 */
using QuaneLio.Common.Advertising.AdMob.Impl;

namespace QuaneLio.Games.CasualMahjong.Advertising.AdMob
{
	public class CasualMahjongAdMobBannerAdControllerProvider : AdMobBannerAdControllerProvider
	{
		public CasualMahjongAdMobBannerAdControllerProvider(AdMobAdNetwork adNetwork) : base(adNetwork) 
		{
		}

		protected override AdMobBannerSetup MakeBannerSetup(bool landscapeOrientation)
		{
			return new CasualMahjongAdMobBannerSetup(landscapeOrientation);
		}
	}
}
