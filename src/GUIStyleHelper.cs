/*
 * Builds GUIStyle objects for buttons, labels and modal views. Each builder copies a named style
 * from the GUISkin it is given. It then multiplies pixel sizes by the texture provider's
 * BaseScaleFactor and, for buttons, sets normal and pressed textures from that provider. Every
 * public builder returns a new copy, so the skin's own styles stay unscaled and each call starts
 * from the same base values. ScaleGUIStyle is the exception: it scales the style passed in, in
 * place. Scale is a separate cached ratio of screen width to BaseWidth.
 */
using UnityEngine;
using QuaneLio.MahjongBase.UIProviders;

public static class GUIStyleHelper
{
	public const float BaseWidth    = 480f;
	public const float BaseHeight   = 320f;
	/// <summary>
	/// Null until Scale is first read; after that it holds the ratio computed at that moment.
	/// </summary>
	private static float? _scale;
	public static float Scale
	{
		get
		{
			// Computed once and cached, so a later change to Screen.width is not reflected.
			// Example: a 960-pixel-wide screen gives 960 / 480 = 2.
			if (!_scale.HasValue)
				_scale = Screen.width / BaseWidth;
			return _scale.Value;
		}
	}

	public static GUIStyle BtMoreGamesStyle(GUISkin guiSkin, GUITextureProvider guiTextureProvider)
	{
		// Copying the skin style keeps the scaling below off the shared skin. Without the copy,
		// each call would multiply the same style again.
		var btMoreGamesStyle = new GUIStyle(guiSkin.FindStyle("BtMoreGamesStyle"));

		// Uses a fixed base of 13 rather than the skin's font size, so a factor of 2 gives 26.
		btMoreGamesStyle.fontSize = 13 * guiTextureProvider.BaseScaleFactor;
		// Only the horizontal offset is non-zero; the vertical term always evaluates to 0.
		btMoreGamesStyle.contentOffset = new Vector2(8f * guiTextureProvider.BaseScaleFactor, 0f * guiTextureProvider.BaseScaleFactor);
		btMoreGamesStyle.alignment = TextAnchor.MiddleCenter;

		Texture2D background = guiTextureProvider.BtMoreGames();

		// Setting the on-states too makes the button look the same when drawn in its toggled-on
		// state.
		btMoreGamesStyle.normal.background = background;
		btMoreGamesStyle.onNormal.background = background;

		// Passing true asks the provider for the pressed-state texture, which is shown while the
		// button is held.
		Texture2D activeBackground = guiTextureProvider.BtMoreGames(true);
		btMoreGamesStyle.active.background = activeBackground;
		btMoreGamesStyle.onActive.background = activeBackground;

		return btMoreGamesStyle;
	}

	public static GUIStyle BtPlayStyle(GUISkin guiSkin, GUITextureProvider guiTextureProvider)
	{
		var btPlayStyle = new GUIStyle(guiSkin.FindStyle("BtPlayStyle"));

		// Unlike the other builders, this one scales the skin's own font size and content offset
		// instead of fixed literals, so editing the skin changes the result. A skin font size of
		// 15 at factor 2 becomes 30.
		SetStyleFontSize(btPlayStyle.fontSize, btPlayStyle, guiTextureProvider);
		SetStyleContentOffset(btPlayStyle.contentOffset, btPlayStyle, guiTextureProvider);

		var normalBackground = guiTextureProvider.BtPlay();
		var activeBackground = guiTextureProvider.BtPlay(true);

		SetStyleNormalBackground(btPlayStyle, normalBackground);
		SetStyleActiveBackground(btPlayStyle, activeBackground);

		// Overflow lets the background draw beyond the button's rect. Each side is scaled by the
		// factor, so a left overflow of 4 becomes 8 at factor 2.
		btPlayStyle.overflow = new RectOffset(
			btPlayStyle.overflow.left * guiTextureProvider.BaseScaleFactor,
			btPlayStyle.overflow.right * guiTextureProvider.BaseScaleFactor,
			btPlayStyle.overflow.top * guiTextureProvider.BaseScaleFactor,
			btPlayStyle.overflow.bottom * guiTextureProvider.BaseScaleFactor);

		return btPlayStyle;
	}

	public static GUIStyle BtFacebookStyle(GUISkin guiSkin, GUITextureProvider guiTextureProvider)
	{
		var btFacebookStyle = new GUIStyle(guiSkin.FindStyle("BtFacebookStyle"));

		// Fixed base font size 13 and offset (12, 1), both multiplied by the factor.
		btFacebookStyle.fontSize = 13 * guiTextureProvider.BaseScaleFactor;
		btFacebookStyle.contentOffset = new Vector2(12f * guiTextureProvider.BaseScaleFactor, 1f * guiTextureProvider.BaseScaleFactor);

		var normalBackground = guiTextureProvider.BtFacebook();
		btFacebookStyle.normal.background = normalBackground;
		btFacebookStyle.onNormal.background = normalBackground;

		var activeBackground = guiTextureProvider.BtFacebook(true);
		btFacebookStyle.active.background = activeBackground;
		btFacebookStyle.onActive.background = activeBackground;

		return btFacebookStyle;
	}

	public static GUIStyle BtFacebookSmallStyle(GUISkin guiSkin, GUITextureProvider guiTextureProvider)
	{
		var btFacebookSmallStyle = new GUIStyle(guiSkin.FindStyle("BtFacebookSmallStyle"));

		btFacebookSmallStyle.fontSize = 10 * guiTextureProvider.BaseScaleFactor;
		// The offset is zero in both directions whatever the factor.
		btFacebookSmallStyle.contentOffset = new Vector2(0f, 0f * guiTextureProvider.BaseScaleFactor);

		var normalBackground = guiTextureProvider.BtFacebookSmall();
		btFacebookSmallStyle.normal.background = normalBackground;
		btFacebookSmallStyle.onNormal.background = normalBackground;

		var activeBackground = guiTextureProvider.BtFacebookSmall(true);
		btFacebookSmallStyle.active.background = activeBackground;
		btFacebookSmallStyle.onActive.background = activeBackground;

		return btFacebookSmallStyle;
	}

	public static GUIStyle BtCloseStyle(GUISkin guiSkin, GUITextureProvider guiTextureProvider)
	{
		// No sizes are scaled here, only textures assigned, so the close button keeps the skin's
		// dimensions.
		var btCloseStyle = new GUIStyle(guiSkin.FindStyle("BtCloseStyle"));

		var normalBackground = guiTextureProvider.BtClose();
		btCloseStyle.normal.background = normalBackground;
		btCloseStyle.onNormal.background = normalBackground;

		var activeBackground = guiTextureProvider.BtClose(true);
		btCloseStyle.active.background = activeBackground;
		btCloseStyle.onActive.background = activeBackground;

		return btCloseStyle;
	}

	public static GUIStyle BtTextStyle(GUISkin guiSkin, GUITextureProvider guiTextureProvider)
	{
		// Takes the skin's TextButtonStyle and gives it the textures returned by BtCampaign.
		var btModalOkStyle = new GUIStyle(guiSkin.FindStyle("TextButtonStyle"));

		btModalOkStyle.fontSize = 17 * guiTextureProvider.BaseScaleFactor;

		var background = guiTextureProvider.BtCampaign();
		btModalOkStyle.normal.background = background;
		btModalOkStyle.onNormal.background = background;

		var activeBackground = guiTextureProvider.BtCampaign(true);
		btModalOkStyle.active.background = activeBackground;
		btModalOkStyle.onActive.background = activeBackground;

		// Border sets how many pixels at each edge of the background are left unstretched; each
		// side is multiplied by the factor.
		btModalOkStyle.border = new RectOffset(btModalOkStyle.border.left * guiTextureProvider.BaseScaleFactor,
											btModalOkStyle.border.right * guiTextureProvider.BaseScaleFactor,
											btModalOkStyle.border.top * guiTextureProvider.BaseScaleFactor,
											btModalOkStyle.border.bottom * guiTextureProvider.BaseScaleFactor);

		// Only x is scaled and y keeps the skin's value, so a skin offset of (3, 2) at factor 2
		// becomes (6, 2).
		btModalOkStyle.contentOffset = new Vector2(btModalOkStyle.contentOffset.x * guiTextureProvider.BaseScaleFactor, btModalOkStyle.contentOffset.y);

		return btModalOkStyle;
	}

	public static GUIStyle BtCampaignStyle(GUISkin guiSkin, GUITextureProvider guiTextureProvider)
	{
		var btCampaignStyle = new GUIStyle(guiSkin.FindStyle("BtCampaignStyle"));

		// Uses the BtCampaigns textures, a different provider method from the BtCampaign used by
		// BtTextStyle; overflow is scaled per side as in BtPlayStyle.
		btCampaignStyle.fontSize = 20 * guiTextureProvider.BaseScaleFactor;
		btCampaignStyle.overflow = new RectOffset(btCampaignStyle.overflow.left * guiTextureProvider.BaseScaleFactor,
												  btCampaignStyle.overflow.right * guiTextureProvider.BaseScaleFactor,
												  btCampaignStyle.overflow.top * guiTextureProvider.BaseScaleFactor,
												  btCampaignStyle.overflow.bottom * guiTextureProvider.BaseScaleFactor);

		var normalBackground = guiTextureProvider.BtCampaigns();
		btCampaignStyle.normal.background = normalBackground;
		btCampaignStyle.onNormal.background = normalBackground;

		var activeBackground = guiTextureProvider.BtCampaigns(true);
		btCampaignStyle.active.background = activeBackground;
		btCampaignStyle.onActive.background = activeBackground;

		return btCampaignStyle;
	}

	public static GUIStyle BtCampaignTextStyle(GUISkin guiSkin, GUITextureProvider guiTextureProvider)
	{
		var btCampaignTextStyle = new GUIStyle(guiSkin.FindStyle("BtCampaignTextStyle"));
		// A text-only style with no textures: just a base font size of 18 times the factor.
		btCampaignTextStyle.fontSize = 18 * guiTextureProvider.BaseScaleFactor;

		return btCampaignTextStyle;
	}

	public static GUIStyle CongratulationsMessageStyle(GUISkin guiSkin, GUITextureProvider guiTextureProvider)
	{
		var congratulationsMessageStyle = new GUIStyle(guiSkin.FindStyle("CongratulationsMessageStyle"));

		congratulationsMessageStyle.fontSize = 22 * guiTextureProvider.BaseScaleFactor;

		return congratulationsMessageStyle;
	}

	public static GUIStyle GameCompletedMessageStyle(GUISkin guiSkin, GUITextureProvider guiTextureProvider)
	{
		var gameCompletedMessageStyle = new GUIStyle(guiSkin.FindStyle("GameCompletedMessageStyle"));

		gameCompletedMessageStyle.fontSize = 16 * guiTextureProvider.BaseScaleFactor;

		return gameCompletedMessageStyle;
	}

	public static GUIStyle LeaderboardBoxStyle(GUISkin guiSkin, GUITextureProvider guiTextureProvider)
	{
		var leaderboardBox = new GUIStyle(guiSkin.FindStyle("LeaderboardBoxStyle"));

		leaderboardBox.fontSize = 20 * guiTextureProvider.BaseScaleFactor;
		// Shifts the content down by 18 base pixels (36 at factor 2); the horizontal offset stays
		// 0.
		leaderboardBox.contentOffset = new Vector2(0, 18 * guiTextureProvider.BaseScaleFactor);

		return leaderboardBox;
	}

	public static GUIStyle LeaderboardTextStyle(GUISkin guiSkin, GUITextureProvider guiTextureProvider)
	{
		var leaderboardText = new GUIStyle(guiSkin.FindStyle("LeaderboardTextStyle"));

		leaderboardText.fontSize = 16 * guiTextureProvider.BaseScaleFactor;

		return leaderboardText;
	}

	public static GUIStyle LeaderboardHighlightedTextStyle(GUISkin guiSkin, GUITextureProvider guiTextureProvider)
	{
		var leaderboardHighlightedText = new GUIStyle(guiSkin.FindStyle("LeaderboardHighlightedTextStyle"));

		leaderboardHighlightedText.fontSize = 17 * guiTextureProvider.BaseScaleFactor;

		return leaderboardHighlightedText;
	}

	public static GUIStyle ModalTextButtonStyle(GUISkin guiSkin, GUITextureProvider guiTextureProvider)
	{
		// Returns a fresh BtTextStyle copy, so modal buttons share its look but each caller gets
		// its own GUIStyle to alter.
		return BtTextStyle(guiSkin, guiTextureProvider);
	}

	public static GUIStyle ModalViewStyle(GUISkin guiSkin, GUITextureProvider guiTextureProvider)
	{
		var modalView = new GUIStyle(guiSkin.FindStyle("ModalViewStyle"));

		// Only the overflow is scaled; the font size is left as the skin defines it.
		modalView.overflow = new RectOffset(modalView.overflow.left * guiTextureProvider.BaseScaleFactor,
											modalView.overflow.right * guiTextureProvider.BaseScaleFactor,
											modalView.overflow.top * guiTextureProvider.BaseScaleFactor,
											modalView.overflow.bottom * guiTextureProvider.BaseScaleFactor);

		return modalView;
	}

	public static GUIStyle ModalTitleStyle(GUISkin guiSkin, GUITextureProvider guiTextureProvider)
	{
		var modalTitleStyle = new GUIStyle(guiSkin.FindStyle("ModalTitleStyle"));

		modalTitleStyle.fontSize = 21 * guiTextureProvider.BaseScaleFactor;

		return modalTitleStyle;
	}

	public static GUIStyle ModalSectionStyle(GUISkin guiSkin, GUITextureProvider guiTextureProvider)
	{
		var modalSectionStyle = new GUIStyle(guiSkin.FindStyle("ModalSectionStyle"));

		modalSectionStyle.fontSize = 16 * guiTextureProvider.BaseScaleFactor;

		return modalSectionStyle;
	}

	public static GUIStyle ModalTextStyle(GUISkin guiSkin, GUITextureProvider guiTextureProvider)
	{
		var modalTextStyle = new GUIStyle(guiSkin.FindStyle("ModalTextStyle"));

		modalTextStyle.fontSize = 17 * guiTextureProvider.BaseScaleFactor;

		return modalTextStyle;
	}

	public static GUIStyle SettingsAppVersionStyle(GUISkin guiSkin, GUITextureProvider guiTextureProvider)
	{
		var appVersionStyle = new GUIStyle(guiSkin.FindStyle("SettingsAppVersionStyle"));

		appVersionStyle.fontSize = 13 * guiTextureProvider.BaseScaleFactor;

		return appVersionStyle;
	}

	/// <summary>
	/// Assigns rather than multiplies, starting from the value passed in. BtPlayStyle passes the
	/// style's own fontSize so it is scaled exactly once.
	/// </summary>
	private static void SetStyleFontSize(int fontSize, GUIStyle style, GUITextureProvider guiTextureProvider)
	{
		style.fontSize = fontSize * guiTextureProvider.BaseScaleFactor;
	}

	private static void SetStyleContentOffset(Vector2 contentOffset, GUIStyle style, GUITextureProvider guiTextureProvider)
	{
		style.contentOffset = new Vector2(contentOffset.x * guiTextureProvider.BaseScaleFactor, contentOffset.y * guiTextureProvider.BaseScaleFactor);
	}

	/// <summary>
	/// Puts the same texture on normal and onNormal so toggled and untoggled states match.
	/// </summary>
	private static void SetStyleNormalBackground(GUIStyle style, Texture2D background)
	{
		style.normal.background = background;
		style.onNormal.background = background;
	}

	private static void SetStyleActiveBackground(GUIStyle style, Texture2D background)
	{
		style.active.background = background;
		style.onActive.background = background;
	}

	/// <summary>
	/// Scales the given object in place, so calling it twice applies the factor twice. A fixedWidth
	/// of 0, which lets width follow content, stays 0.
	/// </summary>
	public static void ScaleGUIStyle(GUIStyle style, GUITextureProvider guiTextureProvider)
	{
		style.fixedWidth = style.fixedWidth * guiTextureProvider.BaseScaleFactor;
		style.fixedHeight = style.fixedHeight * guiTextureProvider.BaseScaleFactor;

		style.fontSize = style.fontSize * guiTextureProvider.BaseScaleFactor;
	}
}
