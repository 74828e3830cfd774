/*
 * Runs the level-complete screen. On Start it logs the page, builds a congratulations modal from
 * the current level's result and shows it, starting its score and dragon animations once it is on
 * screen and hiding it four seconds later. After it hides, the ad manager is notified and a
 * leaderboard animation starts: placeholder players around the local best score when not logged
 * into Facebook, or the current leaderboard otherwise. The base class then reports whether a
 * leaderboard was shown. Either way the flashing next button appears, and a login or invite footer
 * is chosen by login state. A successful login from the footer leads to the current leaderboard,
 * and the next button raises a static event for listeners.
 */
using QuaneLio.Common.Campaigns;
using QuaneLio.Common.Campaigns.Model;
using QuaneLio.Common.ML.Impl.SocialFacebook;
using QuaneLio.Common.UI.API;
using QuaneLio.Common.UI.Impl;
using QuaneLio.Games.CasualMahjong;
using QuaneLio.MahjongBase.Model;
using QuaneLio.MahjongBase.Windows;
using QuaneLio.MahjongBase.Windows.ModalWindows;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameClearGUI : LeaderboardGUIBase
{
	// Event
	public delegate void NextLevelButtonAction();
	/// <summary>
	/// Static, so subscribers attach without a reference to this instance; it is raised only from
	/// HandleNextButtonPressed, and only when at least one handler is attached.
	/// </summary>
	public static event NextLevelButtonAction OnNextLevelButtonPressed;

	// GUI Styles
	private GUIStyle _dragonLabelStyle;
	private GUIStyle _dragonLabelGrayStyle;
	private GUIStyle _statusLabelStyle;
	private GUIStyle _statusMiddleLeftTextLabelStyle;
	private GUIStyle _nextButtonStyle;
	
	// Login Footer View
	private FacebookLoginWindowDrawer facebookLoginWindowDrawer;
	private Rect facebookLoginWindowRect;
	private bool shouldShowLoginFooterView;

	// Other GUI Elements
	private float nextButtonAlpha = 1.5f;
	private bool nextButtonFading = true;
	private bool shouldShowNextButton;
	/// <summary>
	/// Layout for the next button, anchored bottom-right at the small size and passed to GUISizer
	/// on every frame.
	/// </summary>
	private GUISizer.GUIParams next = new GUISizer.GUIParams(GUISizer.PositionDef.BOTTOM_RIGHT, GUISizer.SizeDef.SMALL);

	// Congratulations Modal Window
	private CongratulationsModalWindowDrawer congratulationsModalWindow;
	

	private void StartCongratulationsAnimation()
	{
		// The third argument runs after the modal has been shown, so the animations are attached
		// to this game object only once the window is on screen.
		ModalWindowManager.Show(congratulationsModalWindow, null, delegate()
		{
			congratulationsModalWindow.SetupAnimations(gameObject);
			congratulationsModalWindow.StartTotalScoreAnimation(gameObject);
			congratulationsModalWindow.StartGoldDragonsAnimation(gameObject);
			// Starts the timer that closes the modal, which in turn moves the screen on to the
			// leaderboard step.
			StartCoroutine(HideCongratulationsModal());
		}, null, new ModalWindowOptions(0.6f, 0.4f, 0f));
	}

	private IEnumerator HideCongratulationsModal()
	{
		// Counted from when the modal finished showing, not from Start.
		yield return new WaitForSeconds(4f);
		// The leaderboard flow starts from Hide's completion callback, so it begins only after the
		// modal is gone.
		ModalWindowManager.Hide (delegate {
			HandleCongratulationsShown();
		});
	}


	/// <summary>
	/// Each style getter below builds its GUIStyle on first access from a copy of the skin's named
	/// style, so edits do not change the shared skin, and caches it in the backing field.
	/// </summary>
	private GUIStyle dragonLabelStyle
	{
		get 
		{
			if (_dragonLabelStyle == null) {
				_dragonLabelStyle = new GUIStyle (GUISkin.FindStyle ("DragonLabel"));
				// The texture provider scales the copy. The gray variant does the same, while the
				// status styles below only scale their font size.
				GUIStyleHelper.ScaleGUIStyle (_dragonLabelStyle, GuiTextureProvider);

				// Both normal and onNormal background is required! otherwise the icon won't show
				Texture2D backgroundIcon = GuiTextureProvider.LbDragon ();
				_dragonLabelStyle.normal.background = backgroundIcon;
				_dragonLabelStyle.onNormal.background = backgroundIcon;
			}
			return _dragonLabelStyle;
		}
	}

	private GUIStyle dragonLabelGrayStyle
	{
		get 
		{
			if (_dragonLabelGrayStyle == null) {
				_dragonLabelGrayStyle = new GUIStyle (GUISkin.FindStyle ("DragonGrayLabel"));
				GUIStyleHelper.ScaleGUIStyle (_dragonLabelGrayStyle, GuiTextureProvider);
				Texture2D backgroundIcon = GuiTextureProvider.LbGrayDragon ();
				_dragonLabelGrayStyle.normal.background = backgroundIcon;
				_dragonLabelGrayStyle.onNormal.background = backgroundIcon;
			}
			return _dragonLabelGrayStyle;
		}
	}

	private GUIStyle statusLabelStyle
	{
		get 
		{
			if (_statusLabelStyle == null) {
				_statusLabelStyle = new GUIStyle (GUISkin.FindStyle ("Status"));
				// Font size 18 times the base factor, for example 36 at a factor of 2.
				_statusLabelStyle.fontSize = 18 * GuiTextureProvider.BaseScaleFactor;
			}
			return _statusLabelStyle;
		}
	}
	
	private GUIStyle statusMiddleLeftTextLabelStyle
	{
		get 
		{
			if (_statusMiddleLeftTextLabelStyle == null) {
				_statusMiddleLeftTextLabelStyle= new GUIStyle(GUISkin.FindStyle("Status"));
				_statusMiddleLeftTextLabelStyle.fontSize = 18 * GuiTextureProvider.BaseScaleFactor;
				// Same as statusLabelStyle except for the left-aligned text.
				_statusMiddleLeftTextLabelStyle.alignment = TextAnchor.MiddleLeft;
			}
			return _statusMiddleLeftTextLabelStyle;
		}
	}

	private GUIStyle nextButtonStyle
	{
		get 
		{
			if (_nextButtonStyle == null) {
				_nextButtonStyle = new GUIStyle(GUISkin.FindStyle("NextOnCongratulationsButton"));
				// Passing false gives the idle texture and true the pressed one, which is set on
				// active so the image changes while the button is held.
				Texture2D backgroundIcon = GuiTextureProvider.BtNext(false);
				_nextButtonStyle.normal.background = backgroundIcon;
				_nextButtonStyle.onNormal.background = backgroundIcon;
				Texture2D backgroundIconActive = GuiTextureProvider.BtNext(true);
				_nextButtonStyle.active.background = backgroundIconActive;
				_nextButtonStyle.onActive.background = backgroundIconActive;
			}
			return _nextButtonStyle;
		}
	}

	private void ShowLoginFooterView()
	{
		// Builds a fresh drawer on each call and subscribes to its login button;
		// HideLoginFooterView undoes that subscription.
		facebookLoginWindowDrawer = new FacebookLoginWindowDrawer(GUISkin, GuiTextureProvider, StringHelper, GUIHelper);
		facebookLoginWindowDrawer.LoginButtonPressed += HandleLoginButtonPressed;
		// The footer rect is computed once here, not on every frame.
		facebookLoginWindowRect = MakeFooterViewRect();
		// OnGUI draws the footer only while this flag is set, so it is set after the drawer and
		// the rect exist.
		shouldShowLoginFooterView = true;
	}

	private void HideLoginFooterView()
	{
		// Cleared first so OnGUI stops drawing before the drawer is dropped. The null check lets
		// this run when no footer was ever shown, as it can from OnDisable.
		shouldShowLoginFooterView = false;
		if (facebookLoginWindowDrawer != null)  {
			facebookLoginWindowDrawer.LoginButtonPressed -= HandleLoginButtonPressed;
			facebookLoginWindowDrawer = null;
		}
	}

	private void HandleLoginButtonPressed(object sender, EventArgs e)
	{
		LoginOnFacebook();
	}

	private void DrawLoginFooterView()
	{
		// Drawing inside a group makes the drawer's coordinates relative to the footer rect.
		GUI.BeginGroup(facebookLoginWindowRect);
		facebookLoginWindowDrawer.Draw(facebookLoginWindowRect);
		GUI.EndGroup();
	}

	private void LoginOnFacebook()
	{
		// A loading modal stays up while the login call runs; each outcome handler hides it before
		// showing its own window.
		var connectingToFacebookWindow = ModalWindowDrawerFactory.LoadingWindow(StringHelper.ConnectingToFacebook);
		ModalWindowManager.Show(connectingToFacebookWindow);

		// On success, the confirmation's OK button hides the window and then shows the current
		// leaderboard.
		Action facebookLoginSuccessAction = delegate {
			ModalWindowManager.Hide(delegate {
				var loginSuccessWindow = ModalWindowDrawerFactory.FacebookLoginSuccess();
				loginSuccessWindow.OkButtonPressed += delegate {
					ModalWindowManager.Hide(delegate {
						HandleLoggedInOnFacebook();
					});
				};
				ModalWindowManager.Show(loginSuccessWindow); 
			});
		};
		
		Action facebookLoginFailureAction = delegate {
			ModalWindowManager.Hide(delegate {
				var loginFailedWindow = ModalWindowDrawerFactory.FacebookLoginFailure();
				// The failure window is wrapped in a close-button window. Closing only hides it,
				// while retry hides it and starts the whole login again, including a new loading
				// modal.
				var failedWindowCloseButton = ModalWindowDrawerFactory.CloseButtonWindow(loginFailedWindow);
				failedWindowCloseButton.CloseButtonPressed += delegate {
					ModalWindowManager.Hide();
				};
				loginFailedWindow.RetryButtonPressed += delegate {
					ModalWindowManager.Hide(delegate {
						LoginOnFacebook();
					});
				};
				ModalWindowManager.Show(failedWindowCloseButton); 
			});
		};
		
		// The login result arrives through exactly one of the two callbacks built above.
		FacebookManager.Login(facebookLoginSuccessAction, facebookLoginFailureAction);
	}


	protected override void Start ()
	{
		base.Start();
		
		AnalyticsManager.LogPageNameGameClear();
		// Needs base.Start to have run; the modal is built from the current level's result before
		// it is shown.
		congratulationsModalWindow = ModalWindowDrawerFactory.Congratulations (result);
		StartCongratulationsAnimation();
	}

	protected override void OnGUI()
	{
		base.OnGUI();
		
		// The footer and next button are drawn after the base GUI, so they appear on top of it.
		if (shouldShowLoginFooterView) {
			DrawLoginFooterView();
		}

		if (shouldShowNextButton) {
			DrawFlashingNextButton();
		}
	}
	
	protected override void OnDisable()
	{
		base.OnDisable();
		
		// Unhooks the login footer so its drawer no longer calls into this disabled screen.
		HideLoginFooterView();
	}
	
	private void DrawFlashingNextButton()
	{
		// The alpha ping-pongs: it fades toward 0 until it drops to 0.1, then brightens toward 1.5
		// until it reaches 1.4. Lerp with Time.deltaTime moves a fraction of the remaining gap
		// each frame; for example, at 60 fps, 1.4 falls by about 0.023 in one frame, and the steps
		// shrink near the target.
		if (nextButtonAlpha <= 0.1f) {
			nextButtonFading = false;
		} else if (nextButtonAlpha >= 1.4f) {
			nextButtonFading = true;
		}
		if (nextButtonFading) {
			nextButtonAlpha = Mathf.Lerp(nextButtonAlpha, 0f, Time.deltaTime);
		} else  {
			nextButtonAlpha = Mathf.Lerp(nextButtonAlpha, 1.5f, Time.deltaTime);
		}
		// GUI.color is global IMGUI state, so the alpha is applied only around DrawNextButton and
		// reset to 1 afterwards so later controls stay opaque.
		Color newColor = GUI.color;
		newColor.a = nextButtonAlpha;
		GUI.color = newColor;
		DrawNextButton();
		newColor.a = 1f;
		GUI.color = newColor;
	}
	
	private void DrawNextButton()
	{
		GUISizer.BeginGUI(GUISizer.PositionDef.BOTTOM_RIGHT);
		// The button is both drawn and checked for a press in the same OnGUI pass.
		if (GUISizer.ButtonPressed(next, nextButtonStyle)) {
			HandleNextButtonPressed();
		}
		GUISizer.EndGUI();
	}

	private void HandleNextButtonPressed()
	{
		SoundManager.PlaySound(SoundManager.MenuSelected);
		if (OnNextLevelButtonPressed != null) {
			OnNextLevelButtonPressed();
		}
	}
	
	
	private void HandleBackButtonPressed ()
	{
		// Plays the menu sound and then loads the Campaign scene; the device back key goes
		// straight to the scene without the sound.
		SoundManager.PlaySound(SoundManager.MenuSelected);
		LoadPreviousScene();
	}
	
	protected override void HandleDeviceBackButtonPressed ()
	{
		LoadPreviousScene();
	}

	private void LoadPreviousScene()
	{
		// The scene is loaded by name, so a scene called Campaign must be in the build.
		Application.LoadLevel ("Campaign");
	}


	/// <summary>
	/// Called by the base class after a leaderboard is shown. One footer is shown, login when
	/// logged out and invite when logged in, and the other is hidden first.
	/// </summary>
	protected override void HandleLeaderboardShown ()
	{
		if (!FacebookManager.IsLoggedIn) {
			HideInviteFooterView();
			ShowLoginFooterView();
		} else {
			HideLoginFooterView();
			ShowInviteFooterView();
		}
		// The next button appears only once the leaderboard step has finished, whether or not a
		// leaderboard was shown.
		shouldShowNextButton = true;
	}
	
	protected override void HandleLeaderboardNotShown ()
	{
		shouldShowNextButton = true;
	}
	
	/// <summary>
	/// Reached after the congratulations modal hides. The logged-out branch shows placeholder
	/// entries instead of real players.
	/// </summary>
	private void HandleCongratulationsShown()
	{
		MahjongAdvertisingManager.NotifyGameClearScreenLoaded ();
		if (!FacebookManager.IsLoggedIn) {
			ShowFakeLeaderboard();
		} else {
			HandleLoggedInOnFacebook();
		}
	}
	
	private void HandleLoggedInOnFacebook()
	{
		ShowCurrentLeaderboard();
	}

	private void ShowFakeLeaderboard()
	{
		string myName = StringHelper.Me;
		// A missing best score becomes 0.
		int currentScore = scoreManager.BestScore.GetValueOrDefault();
		// Five entries: four placeholder players, with the local player in the middle slot
		// carrying the best score.
		var leaderboardEntries = new List<LeaderboadEntry>(MaxPlayersCapacity);
		leaderboardEntries.Add(new LeaderboadEntry(new FakePlayer(), MaxScoresEntries, myName));
		leaderboardEntries.Add(new LeaderboadEntry(new FakePlayer(), MaxScoresEntries, myName));
		leaderboardEntries.Add(new LeaderboadEntry(new FakePlayer { IsLocal = true, Score = currentScore }, MaxScoresEntries, myName));
		leaderboardEntries.Add(new LeaderboadEntry(new FakePlayer(), MaxScoresEntries, myName));
		leaderboardEntries.Add(new LeaderboadEntry(new FakePlayer(), MaxScoresEntries, myName));
		StartLeaderboardAnimation(leaderboardEntries);
	}

	/// <summary>
	/// These chained accessors resolve through MahjongContext on every read and cache nothing, so
	/// they reflect whichever level is current at that moment.
	/// </summary>
	private LevelResult result { get { return currentLevel.Result; } }
	private Level currentLevel { get { return currentCampaign.CurrentLevel; } }
	private Campaign currentCampaign { get { return campaignManager.CurrentCampaign; } }
	private CampaignManager campaignManager { get { return MahjongContext.GameManager.CampaignManager; } }
	private QuaneLio.Common.Score.API.IScoreManager scoreManager { get { return MahjongContext.MahjongScoreManager; } }
}
