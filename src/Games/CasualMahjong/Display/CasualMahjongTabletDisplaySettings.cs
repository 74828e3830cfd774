/*
 * Display settings for tablets, the only one of this game's four sets that turns banner ads on.
 * The time bar and gold-dragon menus are shown too.
 */
using QuaneLio.MahjongBase.Display;

namespace QuaneLio.Games.CasualMahjong.Display
{
	public class CasualMahjongTabletDisplaySettings : IDisplaySettings
	{
		public CasualMahjongTabletDisplaySettings ()
		{
		}
		
		public bool ShouldDisplayBannerAds
		{
			get
			{
				return true;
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
