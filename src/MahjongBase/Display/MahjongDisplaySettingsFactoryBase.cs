/*
 * Chooses one of four display-setting variants, which derived classes build. The checks run in
 * order: web player, then tablet, then width. On retina screens the width counts as half its
 * pixels.
 */
using QuaneLio.Common.Device;
using UnityEngine;

namespace QuaneLio.MahjongBase.Display
{
	public abstract class MahjongDisplaySettingsFactoryBase : IDisplaySettingsFactory
	{
		private const int normalScreenWidth = 480;

		public IDisplaySettings MakeDisplaySettings()
		{
			// The web-player flag is fixed to false here, so that branch is reached only through
			// the three-argument overload.
			return MakeDisplaySettings(DeviceHelper.IsTablet, false, ScreenWidth);
		}

		private int ScreenWidth
		{
			get
			{
				if (DeviceHelper.IsRetinaDisplay())
				{
          // A 960-pixel retina screen counts as 480 and so gets normal-screen settings.
          return Screen.width / 2;
				}

				return Screen.width;
			}
		}

		public IDisplaySettings MakeDisplaySettings(bool isTablet, bool isWebPlayerPlatform, int screenWidth)
		{
			if (isWebPlayerPlatform)
			{
				return MakeWebPlayerDisplaySettings();
			}

			if (isTablet)
			{
				return MakeTabletDisplaySettings();
			}

			// Inclusive limit: exactly 480 is still normal; 481 is large.
			if (screenWidth <= normalScreenWidth)
			{
				return MakeNormalScreenDisplaySettings();
			}

			return MakeLargeDisplaySettings();
		}

		protected abstract IDisplaySettings MakeLargeDisplaySettings();
		protected abstract IDisplaySettings MakeTabletDisplaySettings();
		protected abstract IDisplaySettings MakeWebPlayerDisplaySettings();
		protected abstract IDisplaySettings MakeNormalScreenDisplaySettings();
	}
}
