/*
 * Display settings for the web player: no banner ads, with the time bar and gold-dragon menus
 * shown. Each value is fixed.
 */
using QuaneLio.MahjongBase.Display;

namespace QuaneLio.Games.CasualMahjong.Display
{
	public class CasualMahjongWebPlayerDisplaySettings : IDisplaySettings
	{
		public CasualMahjongWebPlayerDisplaySettings ()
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
