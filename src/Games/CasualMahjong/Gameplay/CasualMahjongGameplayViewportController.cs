using QuaneLio.MahjongBase.Gameplay;
using QuaneLio.MahjongBase.Progress;
using UnityEngine;

namespace QuaneLio.Games.CasualMahjong.Gameplay
{
	/// <summary>
	/// Keeps the board clear of the HUD: the button column on the left, the time bar on the right
	/// when it is shown, and the current banner's height at the bottom while banners are displayed.
	/// </summary>
	public class CasualMahjongGameplayViewportController : GameplayViewportControllerBase
	{
		/// <summary>
		/// The time bar's friend picture (MahjongSocialProgressView) and a small gap before the
		/// board, in GUI units.
		/// </summary>
		private const float TimeBarPictureSize = 22f;
		private const float TimeBarMargin = 5f;

		/// <summary>
		/// The HUD column as GamePlayGUI lays it out: a SMALL slot at the left edge, with the same
		/// margin on both sides.
		/// </summary>
		protected override float LeftBorderInPixels
		{
			get
			{
				var column = new GUISizer.GUIParams(GUISizer.PositionDef.BOTTOM_LEFT, GUISizer.SizeDef.SMALL);
				return column.x + column.width + column.x;
			}
		}

		/// <summary>
		/// The bar is 15 wide with its right edge 30 from the screen edge; the pictures sit a
		/// quarter bar width left of it.
		/// </summary>
		protected override float RightBorderInPixels
		{
			get
			{
				if (!DisplaySettings.ShouldDisplayTimeBar)
				{
					return 0f;
				}
				float width = MahjongProgressView.Padding + MahjongProgressView.Width * 1.25f + TimeBarPictureSize + TimeBarMargin;
				return width * MahjongContext.GUIScaleFactor;
			}
		}

		protected override float BottomBorderInPixels
		{
			get
			{
				if (!(DisplaySettings.ShouldDisplayBannerAds && AdvertisingManager.BannerAllowed && AdsDisplayManager.ShouldDisplayAds))
				{
					return 0f;
				}
				return AdvertisingManager.CurrentBannerAdController.GetBannerAdSize().y;
			}
		}
	}
}
