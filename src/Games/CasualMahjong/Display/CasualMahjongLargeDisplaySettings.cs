/*
 * Display settings for large screens: no banner ads, with the time bar and gold-dragon menus
 * shown. Every value is fixed.
 */
using QuaneLio.MahjongBase.Display;

namespace QuaneLio.Games.CasualMahjong.Display
{
	public class CasualMahjongLargeDisplaySettings : IDisplaySettings
	{
		public CasualMahjongLargeDisplaySettings ()
		{
		}

		public bool ShouldDisplayBannerAds
		{
			get
			{
				return false;
			}
		}
		
		public bool ShouldDisplayTimeBar
		{
			get
			{
				return true;
			}
		}
		
		public bool ShouldDisplayMenusWithGoldDragons
		{
			get
			{
				return true;
			}
		}
	}
}
