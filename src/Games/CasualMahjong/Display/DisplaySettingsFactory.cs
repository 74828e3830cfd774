/*
 * Chooses a DisplaySettings subclass, checking web player first, then tablet, then screen width.
 */
namespace QuaneLio.Games.CasualMahjong.Display
{
	using QuaneLio.Common.Device;

	public static class DisplaySettingsFactory
	{
		private const int normalScreenWidth = 480;
		public static DisplaySettings MakeDisplaySettings()
		{
			// Always passes false for web player, so only the three-argument overload can return
			// WebPlayerDisplaySettings.
			return MakeDisplaySettings(DeviceHelper.IsTablet, false, GetScreenWidth());
		}

		private static int GetScreenWidth()
		{
			var screenWidth = UnityEngine.Screen.width;

			if (DeviceHelper.IsRetinaDisplay())
			{
				// Halves retina widths, so a 960-pixel retina screen counts as 480 and gets normal
				// settings.
				screenWidth /= 2;
			}

			return screenWidth;
		}

		public static DisplaySettings MakeDisplaySettings(bool isTablet, bool isWebPlayerPlatform, int screenWidth)
		{
			if (isWebPlayerPlatform)
			{
				return new WebPlayerDisplaySettings();
			}
			if (isTablet)
			{
				return new TabletDisplaySettings();
			}

			if (screenWidth <= normalScreenWidth)
			{
				return new NormalScreenDisplaySettings();
			}
			return new LargeDisplaySettings();
		}
	}
}
