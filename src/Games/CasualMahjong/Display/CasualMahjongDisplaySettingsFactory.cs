/*
 * Supplies this game's display settings for each screen class the base factory distinguishes:
 * normal screen, large, tablet and web player. The base decides which maker to call, and each
 * maker returns a new settings object.
 */
using QuaneLio.MahjongBase.Display;
using QuaneLio.Games.CasualMahjong.Display;

namespace QuaneLio.Games.CasualMahjong.Display
{
	public class CasualMahjongDisplaySettingsFactory : MahjongDisplaySettingsFactoryBase
	{
		public CasualMahjongDisplaySettingsFactory () : base()
		{
		}

		protected override IDisplaySettings MakeNormalScreenDisplaySettings()
		{
			return new CasualMahjongNormalScreenDisplaySettings();
		}

		protected override IDisplaySettings MakeLargeDisplaySettings()
		{
			return new CasualMahjongLargeDisplaySettings();
		}

		protected override IDisplaySettings MakeTabletDisplaySettings()
		{
			return new CasualMahjongTabletDisplaySettings();
		}

		protected override IDisplaySettings MakeWebPlayerDisplaySettings()
		{
			return new CasualMahjongWebPlayerDisplaySettings();
		}
	}
}
