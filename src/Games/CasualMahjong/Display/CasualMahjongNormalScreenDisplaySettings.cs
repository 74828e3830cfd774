/*
 * Display settings for normal screens, where banner ads, the time bar and gold-dragon menus are
 * all turned off. The values never change.
 */
using QuaneLio.MahjongBase.Display;

namespace QuaneLio.Games.CasualMahjong.Display
{
	public class CasualMahjongNormalScreenDisplaySettings : IDisplaySettings
	{
		public CasualMahjongNormalScreenDisplaySettings ()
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
				return false;
			}
		}

		public bool ShouldDisplayMenusWithGoldDragons
		{
			get
			{
				return false;
			}
		}
	}
}
