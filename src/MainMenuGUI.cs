/*
 * Runs the main menu screen with Unity's immediate-mode GUI: a logo background, Play, More Games,
 * login, settings and leaderboard buttons, and a small easter-egg button. Start builds a nested
 * rect provider from the button textures' sizes, stores start and end rects for each element, and
 * starts iTween value tweens between them. iTween calls the Update methods by name with
 * interpolated rects, and OnGUI draws from those rects every GUI event. Button handlers load
 * scenes, open a URL, or open modal windows through ModalWindowManager, often showing the next
 * window inside a Hide callback. A reminder-on-screen flag gates the Facebook reminder and the
 * login and logout options.
 */
using System;
using System.Collections;
using QuaneLio.Common.UI.Impl;
using QuaneLio.MahjongBase.Windows;
using QuaneLio.MahjongBase.Windows.ModalWindows;
using UnityEngine;

public class MainMenuGUI : GUIBase
{
	#region Nested types

	/// <summary>
	/// Computes screen-pixel button rects from the background texture sizes captured at
	/// construction. Screen is read on every call, so results follow the current resolution. Each
	/// Final rect takes its size from the matching Initial rect, so only the position changes
	/// during a tween.
	/// </summary>
	private class MainMenuRectProvider
	{
		/// <summary>
		/// Every style must be non-null, and each must have a normal background texture, because
		/// its width and height are read here once and kept.
		/// </summary>
		public MainMenuRectProvider(
			int scaleFactor,
			GUIStyle btMoreGamesStyle,
			GUIStyle btPlayStyle,
			GUIStyle btFacebookStyle,
			GUIStyle btSettingsStyle,
			GUIStyle btLeaderboardStyle)
		{
			if (btMoreGamesStyle == null)
			{
				throw new ArgumentNullException("btMoreGamesStyle");
			}

			if (btPlayStyle == null)
			{
				throw new ArgumentNullException("btPlayStyle");
			}

			if (btFacebookStyle == null)
			{
				throw new ArgumentNullException("btFacebookStyle");
			}

			if (btSettingsStyle == null)
			{
				throw new ArgumentNullException("btSettingsStyle");
			}

			if (btLeaderboardStyle == null)
			{
				throw new ArgumentNullException("btLeaderboardStyle");
			}

			// Scales the margins (10 × ScaleFactor) and the gaps (5 × ScaleFactor); with a factor
			// of 2 the margin is 20 pixels.
			ScaleFactor = scaleFactor;
			ImgMoreGamesWidth = btMoreGamesStyle.normal.background.width;
			ImgMoreGamesHeight = btMoreGamesStyle.normal.background.height;

			ImgPlayWidth = btPlayStyle.normal.background.width;
			ImgPlayHeight = btPlayStyle.normal.background.height;

			ImgFacebookWidth = btFacebookStyle.normal.background.width;
			ImgFacebookHeight = btFacebookStyle.normal.background.height;

			ImgSettingsWidth = btSettingsStyle.normal.background.width;
			ImgSettingsHeight = btSettingsStyle.normal.background.height;

			ImgLeaderboardWidth = btLeaderboardStyle.normal.background.width;
			ImgLeaderboardHeight = btLeaderboardStyle.normal.background.height;
		}

		protected readonly int ScaleFactor;

		protected readonly int ImgMoreGamesWidth;
		protected readonly int ImgMoreGamesHeight;

		protected readonly int ImgPlayWidth;
		protected readonly int ImgPlayHeight;

		protected readonly int ImgSettingsWidth;
		protected readonly int ImgSettingsHeight;

		protected readonly int ImgLeaderboardWidth;
		protected readonly int ImgLeaderboardHeight;

		protected readonly int ImgFacebookWidth;
		protected readonly int ImgFacebookHeight;

		/// <summary>
		/// Centres an element of the given height on 194% of the screen height, one full screen
		/// height below FinalBottomY's 94%; with Screen.height 600 and height 40 the results are
		/// 1144 and 544.
		/// </summary>
		protected virtual float InitialBottomY(float height)
		{
			return Screen.height * 1.94f - height / 2f;
		}

		protected virtual float FinalBottomY(float height)
		{
			return Screen.height * 0.94f - height / 2f;
		}

		/// <summary>
		/// Places the button fully past the right edge: with Screen.width 800, scale 1 and image
		/// width 100, x = 800 + 10 + 100 = 910, while the final x is 690, so the tween slides it
		/// 220 pixels left.
		/// </summary>
		public virtual Rect InitialMoreGamesRect()
		{
			var imgWidth = ImgMoreGamesWidth;
			var imgHeight = ImgMoreGamesHeight;
			var margin = 10f * ScaleFactor;

			var r = Screen.width + margin + imgWidth;
			var t = margin;

			return new Rect(r, t, imgWidth, imgHeight);
		}

		/// <summary>
		/// Centres the button at 182.5% of the screen width, exactly one screen width right of its
		/// final 82.5% column; with width 800 and image width 200, x goes from 1360 to 460,
		/// vertically centred at half height.
		/// </summary>
		public virtual Rect InitialPlayRect()
		{
			var imgWidth = ImgPlayWidth;
			var imgHeight = ImgPlayHeight;
			var x = Screen.width * 1.825f - imgWidth / 2f;
			var y = Screen.height * 0.5f - imgHeight / 2f;

			return new Rect(x, y, imgWidth, imgHeight);
		}

		/// <summary>
		/// Uses the same off-screen column as Play, centred at three quarters of the screen height,
		/// so both slide in together.
		/// </summary>
		public virtual Rect InitialLogInRect()
		{
			var imgWidth = ImgFacebookWidth;
			var imgHeight = ImgFacebookHeight;
			var x = Screen.width * 1.825f - imgWidth / 2f;
			var y = Screen.height * 0.75f - imgHeight / 2f;

			return new Rect(x, y, imgWidth, imgHeight);
		}

		/// <summary>
		/// Bottom-aligned with one margin below; it starts one margin left of the screen edge and
		/// ends one margin right of it, so it moves 2 × margin to the right.
		/// </summary>
		public virtual Rect InitialSettingsRect()
		{
			var imgWidth = ImgSettingsWidth;
			var imgHeight = ImgSettingsHeight;
			var margin = 10f * ScaleFactor;

			var l = -margin;
			var b = Screen.height - margin - imgHeight;

			return new Rect(l, b, imgWidth, imgHeight);
		}

		/// <summary>
		/// Derived from the settings rect, so it keeps a 5 × ScaleFactor gap to the right of
		/// settings and shares its top edge.
		/// </summary>
		public virtual Rect InitialLeaderboardRect()
		{
			var imgWidth = ImgLeaderboardWidth;
			var imgHeight = ImgLeaderboardHeight;

			var settingsBtnRect = InitialSettingsRect();
			var l = settingsBtnRect.x + settingsBtnRect.width + 5f * ScaleFactor;
			var b = settingsBtnRect.y;

			return new Rect(l, b, imgWidth, imgHeight);
		}

		/// <summary>
		/// Only x changes from the initial rect: it becomes Screen.width - margin - width, with the
		/// top still one margin down.
		/// </summary>
		public virtual Rect FinalMoreGamesRect()
		{
			var initialRect = InitialMoreGamesRect();
			var imgWidth = initialRect.width;
			var imgHeight = initialRect.height;
			var margin = 10f * ScaleFactor;

			var r = Screen.width - margin - imgWidth;
			var t = margin;

			return new Rect(r, t, imgWidth, imgHeight);
		}

		public virtual Rect FinalPlayRect()
		{
			var initialRect = InitialPlayRect();
			var imgWidth = initialRect.width;
			var imgHeight = initialRect.height;
			var x = Screen.width * 0.825f - imgWidth / 2f;
			var y = Screen.height * 0.5f - imgHeight / 2f;

			return new Rect(x, y, imgWidth, imgHeight);
		}

		public virtual Rect FinalLogInRect()
		{
			var initialRect = InitialLogInRect();
			var imgWidth = initialRect.width;
			var imgHeight = initialRect.height;
			var x = Screen.width * 0.825f - imgWidth / 2f;
			var y = Screen.height * 0.75f - imgHeight / 2f;

			return new Rect(x, y, imgWidth, imgHeight);
		}

		public virtual Rect FinalSettingsRect()
		{
			var initialRect = InitialSettingsRect();
			var imgWidth = initialRect.width;
			var imgHeight = initialRect.height;
			var margin = 10f * ScaleFactor;

			var l = margin;
			var b = Screen.height - margin - imgHeight;

			return new Rect(l, b, imgWidth, imgHeight);
		}

		/// <summary>
		/// Chains to FinalSettingsRect rather than the initial one, so the gap to settings is the
		/// same at both ends of the tween.
		/// </summary>
		public virtual Rect FinalLeaderboardRect()
		{
			var initialRect = InitialLeaderboardRect();
			var imgWidth = initialRect.width;
			var imgHeight = initialRect.height;

			var settingsButtonRect = FinalSettingsRect();
			var l = settingsButtonRect.x + settingsButtonRect.width + 5f * ScaleFactor;
			var b = settingsButtonRect.y;

			return new Rect(l, b, imgWidth, imgHeight);
		}
	}

	#endregion Nested types

	#region Private properties

	/// <summary>
	/// Style copies are built on first access and cached, so any later change to the skin or
	/// texture provider is not seen.
	/// </summary>
	private GUIStyle mainMenuBackgroundStyle
	{
		get
		{
			if (_mainMenuBackgroundStyle == null)
				_mainMenuBackgroundStyle = new GUIStyle(GUISkin.FindStyle("MainMenuBackground"));
			return _mainMenuBackgroundStyle;
		}
	}

	private GUIStyle btMoreGamesStyle
	{
		get
		{
			if (_btMoreGamesStyle == null)
				_btMoreGamesStyle = GUIStyleHelper.BtMoreGamesStyle(GUISkin, GuiTextureProvider);
			return _btMoreGamesStyle;
		}
	}

	private GUIStyle btPlayStyle
	{
		get
		{
			if (_btPlayStyle == null)
				_btPlayStyle = GUIStyleHelper.BtPlayStyle(GUISkin, GuiTextureProvider);
			return _btPlayStyle;
		}
	}

	private GUIStyle btLogInStyle
	{
		get
		{
			if (_logInButtonStyle == null)
				_logInButtonStyle = GUIStyleHelper.BtFacebookStyle(GUISkin, GuiTextureProvider);
			return _logInButtonStyle;
		}
	}

	private GUIStyle shareButtonStyle
	{
		get
		{
			if (_shareButtonStyle == null)
			{
				_shareButtonStyle = new GUIStyle(GUISkin.FindStyle("ShareButton"));
				Texture2D normal = GuiTextureProvider.BtLarge(false);
				_shareButtonStyle.normal.background = normal;
				_shareButtonStyle.onNormal.background = normal;
				Texture2D pressed = GuiTextureProvider.BtLarge(true);
				_shareButtonStyle.active.background = pressed;
				_shareButtonStyle.onActive.background = pressed;
			}
			return _shareButtonStyle;
		}
	}

	private GUIStyle moreButtonStyle
	{
		get
		{
			if (_moreButtonStyle == null)
			{
				_moreButtonStyle = new GUIStyle(GUISkin.FindStyle("MoreButton"));
				Texture2D normal = GuiTextureProvider.BtLarge(false);
				_moreButtonStyle.normal.background = normal;
				_moreButtonStyle.onNormal.background = normal;
				Texture2D pressed = GuiTextureProvider.BtLarge(true);
				_moreButtonStyle.active.background = pressed;
				_moreButtonStyle.onActive.background = pressed;
			}
			return _moreButtonStyle;
		}
	}

	/// <summary>
	/// Replaces the skin style's backgrounds with the settings textures, using the unpressed
	/// texture for normal and onNormal and the pressed one for active and onActive, so the look
	/// does not depend on the toggled state.
	/// </summary>
	private GUIStyle btSettingsStyle
	{
		get
		{
			if (_settingsButtonStyle == null)
			{
				_settingsButtonStyle = new GUIStyle(GUISkin.FindStyle("SettingsButton"));
				Texture2D normal = GuiTextureProvider.BtSettings(false);
				_settingsButtonStyle.normal.background = normal;
				_settingsButtonStyle.onNormal.background = normal;
				Texture2D pressed = GuiTextureProvider.BtSettings(true);
				_settingsButtonStyle.active.background = pressed;
				_settingsButtonStyle.onActive.background = pressed;
			}
			return _settingsButtonStyle;
		}
	}

	private GUIStyle btLeaderboardStyle
	{
		get
		{
			if (_leaderboardButtonStyle == null)
			{
				_leaderboardButtonStyle = new GUIStyle(GUISkin.FindStyle("LeaderboardButton"));
				Texture2D normal = GuiTextureProvider.BtLeaderboard(false);
				_leaderboardButtonStyle.normal.background = normal;
				_leaderboardButtonStyle.onNormal.background = normal;
				Texture2D pressed = GuiTextureProvider.BtLeaderboard(true);
				_leaderboardButtonStyle.active.background = pressed;
				_leaderboardButtonStyle.onActive.background = pressed;
			}
			return _leaderboardButtonStyle;
		}
	}

	#endregion Private properties

	#region Unity inspector UI fields

	/// <summary>
	/// Set in the inspector; Awake throws if it is unset. It is rotated by the punch animation, and
	/// its renderer is enabled when the background slide ends.
	/// </summary>
	public GameObject Rays;

	#endregion Unity inspector UI fields

	#region Unity callbacks

	protected override void Awake()
	{
		base.Awake();

		if (Rays == null)
		{
			throw new ArgumentNullException("Rays");
		}
	}

	/// <summary>
	/// The rect provider must be built before PerformInitialAnimation, because the rect creation
	/// calls into it. Setting the static flag afterwards lets later visits to the menu run the
	/// tweens without the 0.2 s delay.
	/// </summary>
	protected override void Start()
	{
		base.Start();

		AnalyticsManager.LogPageViewMainMenu();

		mainMenuRectProvider = new MainMenuRectProvider(
			GUIScaleFactor,
			btMoreGamesStyle,
			btPlayStyle,
			btLogInStyle,
			btSettingsStyle,
			btLeaderboardStyle
			);
		PerformInitialAnimation();

		animationPerformedBefore = true;

		RatingHelper.ShowPromptIfNeeded();
	}

	/// <summary>
	/// The handler is added here and removed in OnDisable. Keeping the pair means a disabled menu
	/// gets no easter-egg callbacks from the static event.
	/// </summary>
	protected override void OnEnable()
	{
		base.OnEnable();

		EasterEggManager.OnEasterEggEnabled += HandleEasterEggEnabled;
	}

	protected override void OnDisable()
	{
		base.OnDisable();

		EasterEggManager.OnEasterEggEnabled -= HandleEasterEggEnabled;
	}

	/// <summary>
	/// Runs the same 2 s, 90-degree z punch on Rays as after the intro slide, then tells the
	/// advertising manager.
	/// </summary>
	private void HandleEasterEggEnabled()
	{
		float duration = 2f;
		float delay = 0.0f;
		float zMagnitude = 90f;
		StartBackgroundPunchAnimation(duration, delay, zMagnitude);

		MahjongAdvertisingManager.NotifyEasterEggUsed();
	}

	/// <summary>
	/// Draw order sets layering: the background is drawn first so the buttons sit above it. Every
	/// GUI event redraws from the current rects that iTween keeps updating.
	/// </summary>
	protected override void OnGUI()
	{
		base.OnGUI();

		DrawBackgroundLabel();
		DrawMoreGamesButton();

		DrawPlayButton();

		DrawEasterEggButton();

		DrawSettingsButton();
		DrawLeaderboardButton();

		if (shouldDrawLoginButton)
		{
			DrawLogInButton();
		}

		if (shouldShowFacebookReminder)
		{
			// The flag is set before the window is shown, so shouldShowFacebookReminder is false
			// on the next GUI event; without it a new reminder would be queued on every event.
			_facebookLoginReminderOnScreen = true;
			// Shown after a 0.6 s delay with no follow-up action, so a successful login from here
			// ends at the success window.
			ShowFacebookLoginReminderWindow(null, 0.6f);
		}
	}

	#endregion Unity callbacks

	#region Private methods

	/// <summary>
	/// The background is drawn inside a GUISizer block anchored middle-centre, while the buttons
	/// pass their rects straight to GUI.Button.
	/// </summary>
	private void DrawBackgroundLabel()
	{
		GUISizer.BeginGUI(GUISizer.PositionDef.MiddleCenter);
		GUI.Label(currentBackgroundRect, BackgroundTexture, mainMenuBackgroundStyle);
		GUISizer.EndGUI();
	}

	/// <summary>
	/// GUI.Button returns true only for the click event, so each handler runs once per click.
	/// </summary>
	private void DrawMoreGamesButton()
	{
		if (GUI.Button(currentMoreGamesRect, StringHelper.Games, btMoreGamesStyle))
		{
			HandleMoreGamesButtonPressed();
		}
	}

	private void DrawPlayButton()
	{
		if (GUI.Button(currentPlayRect, StringHelper.Play, btPlayStyle))
		{
			HandlePlayButtonPressed();
		}
	}

	private void DrawLogInButton()
	{
		if (GUI.Button(currentLogInRect, StringHelper.LogIn, btLogInStyle))
		{
			HandleLogInButtonPressed();
		}
	}

	/// <summary>
	/// A click only asks EasterEggManager to enable the egg; the animation runs only if that raises
	/// OnEasterEggEnabled.
	/// </summary>
	private void DrawEasterEggButton()
	{
		GUISizer.BeginGUI(GUISizer.PositionDef.MiddleLeft);
		if (GUISizer.ButtonPressed(easterEgg))
		{
			EasterEggManager.TrySetEasterEggEnabled();
		}
		GUISizer.EndGUI();
	}

	/// <summary>
	/// No text is passed; the button's look comes entirely from the style textures.
	/// </summary>
	private void DrawSettingsButton()
	{
		if (GUI.Button(currentSettingsRect, string.Empty, btSettingsStyle))
		{
			HandleSettingsButtonPressed();
		}
	}

	private void DrawLeaderboardButton()
	{
		if (GUI.Button(currentLeaderboardRect, string.Empty, btLeaderboardStyle))
		{
			HandleLeaderboardButtonPressed();
		}
	}

	private void HandlePlayButtonPressed()
	{
		SoundManager.PlaySound(SoundManager.MenuSelected);
		Application.LoadLevel("Campaigns");
	}

	private void HandleLogInButtonPressed()
	{
		LoginOnFacebook();
	}

	/// <summary>
	/// Login state is passed as delegates rather than values, so the settings window re-evaluates
	/// it whenever it asks; after a logout the login option can come back without rebuilding the
	/// window.
	/// </summary>
	private void HandleSettingsButtonPressed()
	{
		Func<bool> shouldShowLoginButton = () => shouldDrawLoginButton;
		Func<bool> shouldShowLogoutButton = () => shouldDrawLogoutButton;
		// Returns the first name only when Facebook is initialized, logged in and has a user;
		// otherwise it returns null.
		Func<string> loggedInUserNameProvider = () =>
		{
			if (FacebookManager.IsInitialized && FacebookManager.IsLoggedIn
			    && FacebookManager.LoggedInUser != null)
			{
				return FacebookManager.LoggedInUser.FirstName;
			}
			return null;
		};

		// The settings window is wrapped in a close-button decorator, and the wrapper is what gets
		// shown and closed.
		SettingsWindowDrawer settingsWindow =
			ModalWindowDrawerFactory.Settings(shouldShowLoginButton, shouldShowLogoutButton, loggedInUserNameProvider, MahjongContext);

		CloseButtonModalWindowDrawer drawer = ModalWindowDrawerFactory.CloseButtonWindow(settingsWindow);

		settingsWindow.LoginButtonPressed += (sender, args) =>
		{
			// The login, share and more-games actions run in the Hide callback, after the settings
			// window has closed. Logout runs without closing the window.
			ModalWindowManager.Hide(() => LoginOnFacebook());
		};

		settingsWindow.LogoutButtonPressed += (sender, args) =>
		{
			FacebookManager.Logout();
		};

		settingsWindow.ShareButtonPressed += (sender, args) =>
		{
			ModalWindowManager.Hide(() => HandleShareButtonPressed());
		};

		settingsWindow.MoreGamesButtonPressed += (sender, args) =>
		{
			ModalWindowManager.Hide(() => HandleMoreGamesButtonPressed());
		};

		drawer.CloseButtonPressed += (sender, args) =>
		{
			ModalWindowManager.Hide();
		};

		SoundManager.PlaySound(SoundManager.MenuSelected);
		ModalWindowManager.Show(drawer);
	}

	private void HandleShareButtonPressed()
	{
		AnalyticsManager.LogShareButtonClicked("MainMenu");
		FacebookManager.TryShareApplication(MahjongApplication);
	}

	/// <summary>
	/// The click is logged even when DeveloperURL is empty and nothing opens.
	/// </summary>
	private void HandleMoreGamesButtonPressed()
	{
		AnalyticsManager.LogMoreGamesButtonClicked();
		var moreGamesLink = MahjongApplication.DeveloperURL;
		if (!string.IsNullOrEmpty(moreGamesLink))
		{
			Application.OpenURL(moreGamesLink);
		}
	}

	/// <summary>
	/// A logged-in user goes straight to the leaderboard. Otherwise the reminder is shown, and the
	/// leaderboard loads only after a login succeeds and its success window is dismissed; closing
	/// the reminder loads nothing.
	/// </summary>
	private void HandleLeaderboardButtonPressed()
	{
		SoundManager.PlaySound(SoundManager.MenuSelected);

		if (FacebookManager.IsLoggedIn)
		{
			LoadLeaderboardScene();
		}
		else
		{
			Action successWindowDismissedAction = () => LoadLeaderboardScene();
			ShowFacebookLoginReminderWindow(successWindowDismissedAction);
		}
	}

	/// <summary>
	/// On this screen the device back button quits the application.
	/// </summary>
	protected override void HandleDeviceBackButtonPressed()
	{
		Application.Quit();
	}

	private void LoadLeaderboardScene()
	{
		Application.LoadLevel("Leaderboard");
	}

	/// <summary>
	/// Shows a loading window, then starts the login with two callbacks. Each callback first hides
	/// the loading window and then shows a success or failure window. OK on the success window
	/// hides it and runs successWindowDismissedAction, which may be null.
	/// </summary>
	private void LoginOnFacebook(Action successWindowDismissedAction = null)
	{
		LoadingModalWindowDrawer loadingWindow = ModalWindowDrawerFactory.LoadingWindow(StringHelper.ConnectingToFacebook);
		ModalWindowManager.Show(loadingWindow);

		Action onLoginSucceeded = () =>
		{
			ModalWindowManager.Hide(() =>
				{
					FacebookLoginSuccessWindowDrawer drawer = ModalWindowDrawerFactory.FacebookLoginSuccess();
					drawer.OkButtonPressed += (sender, args) =>
					{
						ModalWindowManager.Hide(successWindowDismissedAction);
					};

					ModalWindowManager.Show(drawer);
				});
		};

		Action onLoginFailed = () =>
		{
			ModalWindowManager.Hide(() =>
				{
					FacebookLoginFailureWindowDrawer drawer =
						ModalWindowDrawerFactory.FacebookLoginFailure();
					CloseButtonModalWindowDrawer closeButtonDecorator =
						ModalWindowDrawerFactory.CloseButtonWindow(drawer);

					closeButtonDecorator.CloseButtonPressed += (sender, args) =>
					{
						ModalWindowManager.Hide();
					};

					// Retry passes the same action on, so a pending leaderboard load survives
					// repeated failures. Close only hides the window and drops the action.
					drawer.RetryButtonPressed += (sender, args) =>
					{
						ModalWindowManager.Hide(() => LoginOnFacebook(successWindowDismissedAction));
					};                    

					ModalWindowManager.Show(closeButtonDecorator);
				});
		};

		FacebookManager.Login(onLoginSucceeded, onLoginFailed);
	}

	/// <summary>
	/// Both the login and close buttons set LoginReminderShown and clear the on-screen flag, so the
	/// automatic reminder is not shown again and the login button can reappear.
	/// </summary>
	private void ShowFacebookLoginReminderWindow(Action successWindowDismissedAction, float delay = 0f)
	{
		FacebookLoginReminderWindowDrawer window = ModalWindowDrawerFactory.FacebookLoginReminder();
		window.LoginButtonPressed += (sender, args) =>
		{
			FacebookManager.LoginReminderShown = true;
			_facebookLoginReminderOnScreen = false;
			ModalWindowManager.Hide(() => LoginOnFacebook(successWindowDismissedAction));
		};

		CloseButtonModalWindowDrawer drawer = ModalWindowDrawerFactory.CloseButtonWindow(window);

		drawer.CloseButtonPressed += (sender, args) =>
		{
			FacebookManager.LoginReminderShown = true;
			_facebookLoginReminderOnScreen = false;
			ModalWindowManager.Hide();
		};

		ModalWindowManager.Show(drawer, delay);
	}

	private Texture2D BackgroundTexture
	{
		get
		{
			if (_backgroundTexture == null)
			{
				_backgroundTexture = GuiTextureProvider.ImgLogo();
			}

			return _backgroundTexture;
		}
	}

	/// <summary>
	/// Re-checked on every GUI event, so the reminder appears as soon as Facebook finishes
	/// initializing, but only if it has not been shown before, no reminder is on screen and the
	/// user is not logged in.
	/// </summary>
	private bool shouldShowFacebookReminder
	{
		get
		{
			return !FacebookManager.LoginReminderShown
				&& !_facebookLoginReminderOnScreen
				&& !FacebookManager.IsLoggedIn
				&& FacebookManager.IsInitialized;
		}
	}

	/// <summary>
	/// The button is hidden while a reminder is on screen, so only one login path is offered at a
	/// time.
	/// </summary>
	private bool shouldDrawLoginButton
	{
		get
		{
			return FacebookManager.IsInitialized
				&& !FacebookManager.IsLoggedIn
				&& !_facebookLoginReminderOnScreen;
		}
	}

	private bool shouldDrawLogoutButton
	{
		get
		{
			return FacebookManager.IsLoggedIn && !_facebookLoginReminderOnScreen;
		}
	}

	#endregion Private methods

	#region Facebook button animations

	/// <summary>
	/// The background starts at the position and size in its GUIParams (1067 × 600); the buttons
	/// start at the provider's initial rects.
	/// </summary>
	private void CreateInitialRects()
	{
		currentBackgroundRect = new Rect(background.x, background.y, background.width, background.height);

		// More Games button rect
		currentMoreGamesRect = mainMenuRectProvider.InitialMoreGamesRect();

		// Play button rect
		currentPlayRect = mainMenuRectProvider.InitialPlayRect();

		// Login button rect
		currentLogInRect = mainMenuRectProvider.InitialLogInRect();

		// Settings button rect
		currentSettingsRect = mainMenuRectProvider.InitialSettingsRect();

		// Leaderboard button rect
		currentLeaderboardRect = mainMenuRectProvider.InitialLeaderboardRect();
	}

	private void CreateFinalRects()
	{
		// More Games button rect
		finalMoreGamesRect = mainMenuRectProvider.FinalMoreGamesRect();

		// Play button rect
		finalPlayRect = mainMenuRectProvider.FinalPlayRect();

		// Login button rect
		finalLogInRect = mainMenuRectProvider.FinalLogInRect();

		// Settings button rect
		finalSettingsRect = mainMenuRectProvider.FinalSettingsRect();

		// Leaderboard button rect
		finalLeaderboardRect = mainMenuRectProvider.FinalLeaderboardRect();
	}

	/// <summary>
	/// All six tweens run on this GameObject with the same 1 s duration, delay and easing, so they
	/// move in step. The callbacks are given as method-name strings, so renaming an Update method
	/// also means changing its string here.
	/// </summary>
	private void StartAnimations()
	{
		var animationDuration = 1.0f;
		var animationDelay = animationPerformedBefore ? 0.0f : 0.2f;
		var easeType = iTween.EaseType.easeOutQuint;

		// Animate Background
		Hashtable ht = new Hashtable();
		ht.Add("from", currentBackgroundRect);
		// The background slides 125 units left, keeping its size.
		ht.Add("to", new Rect(currentBackgroundRect.x - 125, currentBackgroundRect.y, currentBackgroundRect.width, currentBackgroundRect.height));
		// Only the background tween has a completion callback; the rays start when its slide ends.
		ht.Add("oncomplete", "OnBackgroundAnimationCompleted");
		ht.Add("onupdate", "UpdateBackgroundRect");
		ht.Add("onupdateparams", "Rect");
		ht.Add("delay", animationDelay);
		ht.Add("time", animationDuration);
		ht.Add("easetype", easeType);
		iTween.ValueTo(this.transform.gameObject, ht);

		// Animate More Games button
		ht = new Hashtable();
		ht.Add("from", currentMoreGamesRect);
		ht.Add("to", finalMoreGamesRect);
		ht.Add("onupdate", "UpdateMoreGamesRect");
		ht.Add("onupdateparams", "Rect");
		ht.Add("delay", animationDelay);
		ht.Add("time", animationDuration);
		ht.Add("easetype", easeType);
		iTween.ValueTo(this.transform.gameObject, ht);

		// Animate Play button
		ht = new Hashtable();
		ht.Add("from", currentPlayRect);
		ht.Add("to", finalPlayRect);
		ht.Add("onupdate", "UpdatePlayRect");
		ht.Add("onupdateparams", "Rect");
		ht.Add("delay", animationDelay);
		ht.Add("time", animationDuration);
		ht.Add("easetype", easeType);
		iTween.ValueTo(this.transform.gameObject, ht);

		// Animate Login button
		ht = new Hashtable();
		ht.Add("from", currentLogInRect);
		ht.Add("to", finalLogInRect);
		ht.Add("onupdate", "UpdateLogInRect");
		ht.Add("onupdateparams", "Rect");
		ht.Add("delay", animationDelay);
		ht.Add("time", animationDuration);
		ht.Add("easetype", easeType);
		iTween.ValueTo(this.transform.gameObject, ht);

		// Animate Settings button
		ht = new Hashtable();
		ht.Add("from", currentSettingsRect);
		ht.Add("to", finalSettingsRect);
		ht.Add("onupdate", "UpdateSettingsRect");
		ht.Add("onupdateparams", "Rect");
		ht.Add("delay", animationDelay);
		ht.Add("time", animationDuration);
		ht.Add("easetype", easeType);
		iTween.ValueTo(this.transform.gameObject, ht);

		// Animate Leaderboard button
		ht = new Hashtable();
		ht.Add("from", currentLeaderboardRect);
		ht.Add("to", finalLeaderboardRect);
		ht.Add("onupdate", "UpdateLeaderboardRect");
		ht.Add("onupdateparams", "Rect");
		ht.Add("delay", animationDelay);
		ht.Add("time", animationDuration);
		ht.Add("easetype", easeType);
		iTween.ValueTo(this.transform.gameObject, ht);
	}

	/// <summary>
	/// Punches Rays around the z axis by zMagnitude degrees over duration seconds, after delay
	/// seconds.
	/// </summary>
	private void StartBackgroundPunchAnimation(float duration, float delay, float zMagnitude)
	{
		Hashtable ht = new Hashtable();
		ht.Add("delay", delay);
		ht.Add("time", duration);
		ht.Add("z", zMagnitude);
		// Animation stops it's rotation in the initial position
		iTween.PunchRotation(Rays, ht);
	}

	/// <summary>
	/// The rays renderer is turned on only once the background has finished sliding; the punch
	/// animation then starts.
	/// </summary>
	private void OnBackgroundAnimationCompleted()
	{
		// Show the rays
		Rays.renderer.enabled = true;

		float duration = 2f;
		float delay = 0.0f;
		float zMagnitude = 90f;
		StartBackgroundPunchAnimation(duration, delay, zMagnitude);
	}

	/// <summary>
	/// This and the following Update methods receive each interpolated rect from iTween and store
	/// it for the next OnGUI draw.
	/// </summary>
	private void UpdateBackgroundRect(Rect rect)
	{
		currentBackgroundRect = rect;
	}

	private void UpdateMoreGamesRect(Rect rect)
	{
		currentMoreGamesRect = rect;
	}

	private void UpdatePlayRect(Rect rect)
	{
		currentPlayRect = rect;
	}

	private void UpdateLogInRect(Rect rect)
	{
		currentLogInRect = rect;
	}

	private void UpdateSettingsRect(Rect rect)
	{
		currentSettingsRect = rect;
	}

	private void UpdateLeaderboardRect(Rect rect)
	{
		currentLeaderboardRect = rect;
	}

	/// <summary>
	/// The current rects must be set before StartAnimations, because it reads them as the tweens'
	/// start values.
	/// </summary>
	private void PerformInitialAnimation()
	{
		CreateInitialRects();
		CreateFinalRects();
		StartAnimations();
	}

	#endregion Facebook button animations

	#region Private fields

	private Texture2D _backgroundTexture;
	private GUIStyle _mainMenuBackgroundStyle;
	private GUIStyle _btMoreGamesStyle;
	private GUIStyle _btPlayStyle;
	private GUIStyle _logInButtonStyle;
	private GUIStyle _shareButtonStyle;
	private GUIStyle _moreButtonStyle;
	private GUIStyle _settingsButtonStyle;
	private GUIStyle _leaderboardButtonStyle;
	private Rect currentMoreGamesRect;
	private Rect currentPlayRect;
	private Rect currentSettingsRect;
	private Rect currentLeaderboardRect;
	private Rect currentLogInRect;
	private Rect finalMoreGamesRect;
	private Rect finalPlayRect;
	private Rect finalSettingsRect;
	private Rect finalLeaderboardRect;
	private Rect finalLogInRect;
	/// <summary>
	/// Static, so it is shared by every instance and survives scene reloads within the same run.
	/// </summary>
	private static bool animationPerformedBefore = false;
	/// <summary>
	/// Set when OnGUI shows the reminder and cleared by either reminder button. While it is true,
	/// the login and logout options are hidden.
	/// </summary>
	private bool _facebookLoginReminderOnScreen = false;
	private bool loginInProgress = false;
	private Rect currentBackgroundRect;
	private Rect placeholderRect;


	/// <summary>
	/// Null until Start builds it, so rect creation must not run earlier.
	/// </summary>
	private MainMenuRectProvider mainMenuRectProvider;

	// Background image props
	private GUISizer.GUIParams background = new GUISizer.GUIParams(
		GUISizer.PositionDef.MiddleCenter, 1067, 600, string.Empty);

	/// <summary>
	/// The easter-egg hit area: a constant 16-pixel button anchored middle-left with no text.
	/// </summary>
	private GUISizer.GUIParams easterEgg = new GUISizer.GUIParams(
		GUISizer.PositionDef.MiddleLeft, GUISizer.SizeDef.constant_16px, string.Empty);

	#endregion Private fields
}
