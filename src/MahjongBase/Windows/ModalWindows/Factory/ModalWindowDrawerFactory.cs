/*
 * Builds each modal window drawer the game shows, from one shared GUI skin, texture provider,
 * string helper and GUI helper. Each public method picks a fixed window size, turns it into a base
 * style with 16 padding and the texture provider's base scale factor, then fetches title, text and
 * button styles from GUIStyleHelper and passes them to the drawer's constructor. Most windows are
 * 320 by 300. The rating window is 400 by 300, congratulations windows are 320 by 275, and yes/no
 * and OK windows are 240 wide. Through OkModalWindow the factory also serves as the
 * IOkModalWindowProvider.
 */
using QuaneLio.Common.Campaigns.Model;
using QuaneLio.Common.Localization;
using QuaneLio.Common.ML.API.SocialFacebook;
using QuaneLio.Common.ModalWindows.API;
using QuaneLio.Common.Rating.Impl.UI;
using QuaneLio.Common.UI.API;
using QuaneLio.Common.UI.Impl;
using QuaneLio.MahjongBase.Context;
using QuaneLio.MahjongBase.UIProviders;
using System;
using UnityEngine;
namespace QuaneLio.MahjongBase.Windows.ModalWindows.Factory
{
	public class ModalWindowDrawerFactory : IOkModalWindowProvider
	{
		/// <summary>
		/// Size shared by the Facebook login success and failure windows.
		/// </summary>
		private const float fbLoginSuccessFailedWidth = 320f;

		private const float fbLoginSuccessFailedHeight = 300f;

		private readonly GUISkin gameGUISkin;

		private readonly GUITextureProvider guiTextureProvider;

		private readonly GUIHelper guiHelper;

		private readonly QuaneLio.MahjongBase.Strings.StringHelper stringHelper;

		/// <summary>
		/// Scale applied to every window this factory builds, read from the texture provider on
		/// each use.
		/// </summary>
		private float scaleFactorForModalElements
		{
			get
			{
				return this.guiTextureProvider.BaseScaleFactor;
			}
		}

		public ModalWindowDrawerFactory(GUISkin gameGUISkin, GUITextureProvider guiTextureProvider, QuaneLio.MahjongBase.Strings.StringHelper stringHelper, GUIHelper guiHelper)
		{
			// All four dependencies are required, because every builder method uses the skin, the
			// textures or the helpers.
			if (gameGUISkin == null)
			{
				throw new ArgumentNullException("gameGUISkin");
			}
			if (guiTextureProvider == null)
			{
				throw new ArgumentNullException("guiTextureProvider");
			}
			if (guiHelper == null)
			{
				throw new ArgumentNullException("guiHelper");
			}
			if (stringHelper == null)
			{
				throw new ArgumentNullException("stringHelper");
			}
			this.gameGUISkin = gameGUISkin;
			this.guiTextureProvider = guiTextureProvider;
			this.guiHelper = guiHelper;
			this.stringHelper = stringHelper;
		}

		/// <summary>
		/// Wraps an existing drawer in a close-button decorator, styled from the same skin and
		/// textures.
		/// </summary>
		public CloseButtonModalWindowDrawer CloseButtonWindow(IModalWindowDrawer decoratedDrawer)
		{
			GUIStyle btCloseStyle = GUIStyleHelper.BtCloseStyle(this.gameGUISkin, this.guiTextureProvider);
			return new CloseButtonModalWindowDrawer(decoratedDrawer, btCloseStyle, this.guiHelper);
		}

		public LoadingModalWindowDrawer LoadingWindow(string message)
		{
			float width = 320f;
			float height = 300f;
			ModalWindowDrawerBaseStyle baseStyle = this.MakeModalWindowDrawerBaseStyle(width, height);
			// The spinner texture is the image the loading drawer rotates.
			Texture2D image = this.guiTextureProvider.Spinner();
			GUIStyle messageTextStyle = this.MakeModalTextStyle();
			return new LoadingModalWindowDrawer(baseStyle, message, image, messageTextStyle, this.guiHelper);
		}

		public FacebookLoginReminderWindowDrawer FacebookLoginReminder()
		{
			float width = 320f;
			float height = 300f;
			ModalWindowDrawerBaseStyle baseStyle = this.MakeModalWindowDrawerBaseStyle(width, height);
			// The message and button caption come from the string helper. The button is styled as
			// a Facebook button, not as a plain text button.
			string message = this.stringHelper.LogInWithFacebookToSocialize;
			string btFacebookTitle = this.stringHelper.LogIn;
			GUIStyle messageTextStyle = this.MakeModalTextStyle();
			GUIStyle buttonStyle = GUIStyleHelper.BtFacebookStyle(this.gameGUISkin, this.guiTextureProvider);
			return new FacebookLoginReminderWindowDrawer(baseStyle, message, messageTextStyle, btFacebookTitle, buttonStyle, this.guiHelper);
		}

		public FacebookLoginSuccessWindowDrawer FacebookLoginSuccess()
		{
			ModalWindowDrawerBaseStyle baseStyle = this.MakeModalWindowDrawerBaseStyle(fbLoginSuccessFailedWidth, fbLoginSuccessFailedHeight);
			GUIStyle titleTextStyle = this.MakeModalTitleStyle();
			GUIStyle messageTextStyle = this.MakeModalTextStyle();
			GUIStyle buttonTextStyle = this.MakeModalTextButtonStyle();
			return new FacebookLoginSuccessWindowDrawer(baseStyle, this.stringHelper, titleTextStyle, messageTextStyle, buttonTextStyle, this.guiHelper);
		}

		public FacebookLoginFailureWindowDrawer FacebookLoginFailure()
		{
			ModalWindowDrawerBaseStyle baseStyle = this.MakeModalWindowDrawerBaseStyle(fbLoginSuccessFailedWidth, fbLoginSuccessFailedHeight);
			GUIStyle titleTextStyle = this.MakeModalTitleStyle();
			GUIStyle messageTextStyle = this.MakeModalTextStyle();
			GUIStyle buttonTextStyle = this.MakeModalTextButtonStyle();
			return new FacebookLoginFailureWindowDrawer(baseStyle, this.stringHelper, titleTextStyle, messageTextStyle, buttonTextStyle, this.guiHelper);
		}

		public LeaderboardLoadingFailureWindowDrawer LeaderboardLoadingFailure()
		{
			ModalWindowDrawerBaseStyle baseStyle = this.MakeModalWindowDrawerBaseStyle(320f, 300f);
			GUIStyle titleTextStyle = this.MakeModalTitleStyle();
			GUIStyle messageTextStyle = this.MakeModalTextStyle();
			GUIStyle buttonTextStyle = this.MakeModalTextButtonStyle();
			return new LeaderboardLoadingFailureWindowDrawer(baseStyle, this.stringHelper, titleTextStyle, messageTextStyle, buttonTextStyle, this.guiHelper);
		}

		/// <summary>
		/// The three callbacks are passed straight to the settings drawer, so it can decide on each
		/// use whether to show login or logout and which user name to display.
		/// </summary>
		public SettingsWindowDrawer Settings(Func<bool> showLoginButtonHelper, Func<bool> showLogoutButtonHelper, Func<string> loggedInUsernameHelper, MahjongContextBase mahjongContext)
		{
			float width = 320f;
			float height = 300f;
			ModalWindowDrawerBaseStyle baseStyle = this.MakeModalWindowDrawerBaseStyle(width, height);
			return new SettingsWindowDrawer(baseStyle, this.stringHelper, this.gameGUISkin, this.guiTextureProvider, showLoginButtonHelper, showLogoutButtonHelper, loggedInUsernameHelper, mahjongContext, this.guiHelper);
		}

		public RatingWindowDrawer RatingDrawer(ILocaleHelper localeHelper)
		{
			float width = 400f;
			float height = 300f;
			ModalWindowDrawerBaseStyle baseStyle = this.MakeModalWindowDrawerBaseStyle(width, height);
			GUIStyle titleTextStyle = this.MakeModalTitleStyle();
			GUIStyle messageTextStyle = this.MakeModalTextStyle();
			GUIStyle buttonStyle = this.MakeModalTextButtonStyle();
			// The same 400 by 300 size goes to the base style and to the rect provider, so the
			// rating layout fits the window it is drawn in. The provider also gets the base
			// style's padding and the base scale factor.
			return new RatingWindowDrawer(baseStyle, this.guiHelper, new RatingWindowStringProvider(localeHelper, this.stringHelper.AppName), new BrametorMahjongRatingWindowDrawerRectProvider(width, height, this.guiTextureProvider.BaseScaleFactor, baseStyle.Padding), titleTextStyle, messageTextStyle, buttonStyle);
		}

		public CongratulationsModalWindowDrawer Congratulations(LevelResult levelResult)
		{
			float width = 320f;
			float height = 275f;
			ModalWindowDrawerBaseStyle baseStyle = this.MakeModalWindowDrawerBaseStyle(width, height);
			Texture2D dragonTexture = this.guiTextureProvider.LbDragon();
			Texture2D grayDragonTexture = this.guiTextureProvider.LbGrayDragon();
			GUIStyle textStyle = this.MakeModalTextStyle();
			// The font size scales with the base factor and is truncated to an int. At a scale of
			// 1.5 it is 30, and at 1.33 it is 26. Word wrap is turned off, so the result lines
			// stay on one line each.
			textStyle.fontSize = (int)(20f * this.guiTextureProvider.BaseScaleFactor);
			textStyle.wordWrap = false;
			return CongratulationsModalWindowDrawerFactory.Make(baseStyle, this.MakeLevelResult(levelResult), this.stringHelper, textStyle, this.guiHelper, dragonTexture, grayDragonTexture);
		}

		public CongratulationsWithButtonModalWindowDrawer CongratulationsWithButton(LevelResult levelResult, GUIStyle buttonStyle)
		{
			float width = 320f;
			float height = 275f;
			ModalWindowDrawerBaseStyle baseStyle = this.MakeModalWindowDrawerBaseStyle(width, height);
			Texture2D dragonTexture = this.guiTextureProvider.LbDragon();
			Texture2D grayDragonTexture = this.guiTextureProvider.LbGrayDragon();
			GUIStyle textStyle = this.MakeModalTextStyle();
			textStyle.fontSize = (int)(20f * this.guiTextureProvider.BaseScaleFactor);
			textStyle.wordWrap = false;
			// Same layout as Congratulations, plus a caller-supplied button style.
			return CongratulationsModalWindowDrawerFactory.Make(baseStyle, this.MakeLevelResult(levelResult), this.stringHelper, textStyle, buttonStyle, this.guiHelper, dragonTexture, grayDragonTexture);
		}

		/// <summary>
		/// Builds a new LevelResult from the six values of the given one, so the drawer is handed
		/// its own instance.
		/// </summary>
		private LevelResult MakeLevelResult(LevelResult levelResult)
		{
			int time = levelResult.Time;
			int bestTime = levelResult.BestTime;
			int score = levelResult.Score;
			int bestScore = levelResult.BestScore;
			int totalScore = levelResult.TotalScore;
			int stars = levelResult.Stars;
			return new LevelResult(time, bestTime, score, bestScore, totalScore, stars);
		}

		public YesNoModalWindowDrawer YesNoModalWindow(string message)
		{
			float width = 240f;
			float height = 200f;
			ModalWindowDrawerBaseStyle baseStyle = this.MakeModalWindowDrawerBaseStyle(width, height);
			GUIStyle titleTextStyle = this.MakeModalTextStyle();
			GUIStyle buttonTextStyle = this.MakeModalTextButtonStyle();
			// The plain text style is passed as the title style.
			return new YesNoModalWindowDrawer(baseStyle, this.stringHelper, message, titleTextStyle, buttonTextStyle, this.guiHelper);
		}

		/// <summary>
		/// The title is optional. OkMessageWindowDrawer turns a null title into an empty string.
		/// </summary>
		public IOkModalWindow OkModalWindow(string message, string title = null)
		{
			float width = 240f;
			float height = 225f;
			ModalWindowDrawerBaseStyle baseStyle = this.MakeModalWindowDrawerBaseStyle(width, height);
			GUIStyle titleTextStyle = this.MakeModalTitleStyle();
			GUIStyle messageTextStyle = this.MakeModalTextStyle();
			GUIStyle btOkStyle = this.MakeModalTextButtonStyle();
			return new OkMessageWindowDrawer(baseStyle, titleTextStyle, messageTextStyle, btOkStyle, this.guiHelper, this.stringHelper, message, title);
		}

		private ModalWindowDrawerBaseStyle MakeModalWindowDrawerBaseStyle(float width, float height)
		{
			// The padding is passed unscaled along with the scale factor. Drawers multiply the two
			// themselves.
			float padding = 16f;
			GUIStyle baseStyle = GUIStyleHelper.ModalViewStyle(this.gameGUISkin, this.guiTextureProvider);
			return new ModalWindowDrawerBaseStyle(width, height, this.scaleFactorForModalElements, padding, baseStyle);
		}

		private GUIStyle MakeModalTitleStyle()
		{
			return GUIStyleHelper.ModalTitleStyle(this.gameGUISkin, this.guiTextureProvider);
		}

		private GUIStyle MakeModalSectionStyle()
		{
			return GUIStyleHelper.ModalSectionStyle(this.gameGUISkin, this.guiTextureProvider);
		}

		private GUIStyle MakeModalTextStyle()
		{
			return GUIStyleHelper.ModalTextStyle(this.gameGUISkin, this.guiTextureProvider);
		}

		private GUIStyle MakeModalTextButtonStyle()
		{
			return GUIStyleHelper.ModalTextButtonStyle(this.gameGUISkin, this.guiTextureProvider);
		}
	}
}
