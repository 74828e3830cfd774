/*
 * Draws the in-game controls of a mahjong level with Unity's immediate-mode GUI and forwards
 * presses to the game adapter. Awake checks the inspector references, builds the adapter event
 * handler and the text factory, sets the countdown time and optionally builds a side progress bar
 * seeded with the level's best time. OnEnable and OnDisable register and unregister the adapter
 * events. On each OnGUI frame where the game is neither cleared nor over, a bottom-left
 * placeholder is drawn, the other positions are derived from it once, texts refresh, and the
 * buttons and labels are drawn. The back button's confirmation dialog pauses the game while open,
 * then resumes or abandons it.
 */
using QuaneLio.Common.Campaigns;
using QuaneLio.Common.Campaigns.Model;
using QuaneLio.MahjongBase.Dragons;
using QuaneLio.MahjongBase.Game;
using QuaneLio.MahjongBase.Progress;
using QuaneLio.MahjongBase.Windows.ModalWindows;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GamePlayGUI : GUIBase
{
	// GUI Styles
	private GUIStyle _gamePlayBackButtonStyle;
	private GUIStyle _shuffleButtonStyle;
	private GUIStyle _hintButtonStyle;
	private GUIStyle _undoButtonStyle;
	private GUIStyle _matchesLabelStyle;
	private GUIStyle _inGameTimeStatusLabelStyle;
	
	// Game Objects
	public Camera GameCamera;
	/// <summary>
	/// Assigned in the inspector. Awake throws if it, GameCamera or GUIInteractionManager is
	/// missing.
	/// </summary>
	public GameAdapterBase GameAdapter;

	// Others
	private GameTextFactory gameTextFactory;
	private CountDownController countDown;
	private ProgressView progressView;
	private GameAdapterEventsHandler gameAdapterEventsHandler;
	/// <summary>
	/// Told when a control is clicked and when the close dialog is shown or hidden.
	/// </summary>
	public GUIInteractionManager GUIInteractionManager;
	/// <summary>
	/// False until the first drawn frame computes the control positions from the placeholder.
	/// </summary>
	private bool initialized;

	// GUI Elements
	private float shuffleAlpha = 1f;
	private bool shuffleFading = true;
	/// <summary>
	/// Reference layout, bottom-left at the small size. All other controls copy its x, width and
	/// height and are offset vertically from it.
	/// </summary>
	private GUISizer.GUIParams placeholder = new GUISizer.GUIParams(GUISizer.PositionDef.BOTTOM_LEFT, GUISizer.SizeDef.SMALL);
	/// <summary>
	/// These hold default values until UpdateGamePlayGUIPositions fills them on the first drawn
	/// frame.
	/// </summary>
	private GUISizer.GUIParams back, hint, undo, shuffle, possibleMatches, currentTime, score;


	/// <summary>
	/// Each style getter copies the skin's named style on first use, sets the idle (false) and
	/// pressed (true) textures, and caches the result.
	/// </summary>
	private GUIStyle gamePlayBackButtonStyle
	{
		get
		{
			if (_gamePlayBackButtonStyle == null) {
				_gamePlayBackButtonStyle = new GUIStyle(GUISkin.FindStyle("GamePlayBackButton"));
				Texture2D backgroundIcon = GuiTextureProvider.BtGamePlayBack(false);
				_gamePlayBackButtonStyle.normal.background = backgroundIcon;
				_gamePlayBackButtonStyle.onNormal.background = backgroundIcon;
				Texture2D backgroundIconActive = GuiTextureProvider.BtGamePlayBack(true);
				_gamePlayBackButtonStyle.active.background = backgroundIconActive;
				_gamePlayBackButtonStyle.onActive.background = backgroundIconActive;
			}
			return _gamePlayBackButtonStyle;
		}
	}
	
	
	private GUIStyle shuffleButtonStyle
	{
		get 
		{
			if (_shuffleButtonStyle == null) {
				_shuffleButtonStyle = new GUIStyle(GUISkin.FindStyle("ShuffleButton"));
				Texture2D backgroundIcon = GuiTextureProvider.BtShuffle(false);
				_shuffleButtonStyle.normal.background = backgroundIcon;
				_shuffleButtonStyle.onNormal.background = backgroundIcon;
				Texture2D backgroundIconActive = GuiTextureProvider.BtShuffle(true);
				_shuffleButtonStyle.active.background = backgroundIconActive;
				_shuffleButtonStyle.onActive.background = backgroundIconActive;
			}
			return _shuffleButtonStyle;
		}
	}
	
	private GUIStyle hintButtonStyle
	{
		get 
		{
			if (_hintButtonStyle == null) {
				_hintButtonStyle = new GUIStyle(GUISkin.FindStyle("HintButton"));
				Texture2D backgroundIcon = GuiTextureProvider.BtHint(false);
				_hintButtonStyle.normal.background = backgroundIcon;
				_hintButtonStyle.onNormal.background = backgroundIcon;
				Texture2D backgroundIconActive = GuiTextureProvider.BtHint(true);
				_hintButtonStyle.active.background = backgroundIconActive;
				_hintButtonStyle.onActive.background = backgroundIconActive;
			}
			return _hintButtonStyle;
		}
	}
	
	private GUIStyle undoButtonStyle
	{
		get 
		{
			if (_undoButtonStyle == null) {
				_undoButtonStyle = new GUIStyle(GUISkin.FindStyle("UndoButton"));
				Texture2D backgroundIcon = GuiTextureProvider.BtUndo(false);
				_undoButtonStyle.normal.background = backgroundIcon;
				_undoButtonStyle.onNormal.background = backgroundIcon;
				Texture2D backgroundIconActive = GuiTextureProvider.BtUndo(true);
				_undoButtonStyle.active.background = backgroundIconActive;
				_undoButtonStyle.onActive.background = backgroundIconActive;
			}
			return _undoButtonStyle;
		}
	}
	
	/// <summary>
	/// Label styles set only a normal background, with no pressed state.
	/// </summary>
	private GUIStyle matchesLabelStyle
	{
		get 
		{
			if (_matchesLabelStyle == null) {
				_matchesLabelStyle = new GUIStyle (GUISkin.FindStyle ("MatchesLabel"));
				Texture2D backgroundIcon = GuiTextureProvider.LbMatches ();
				_matchesLabelStyle.normal.background = backgroundIcon;
				_matchesLabelStyle.onNormal.background = backgroundIcon;
			}
			return _matchesLabelStyle;
		}
	}
	
	private GUIStyle inGameTimeStatusLabelStyle
	{
		get 
		{
			if (_inGameTimeStatusLabelStyle == null) {
				_inGameTimeStatusLabelStyle = new GUIStyle (GUISkin.FindStyle ("InGameTimeStatus"));
			}
			return _inGameTimeStatusLabelStyle;
		}
	}


	/// <summary>
	/// Resolved on every read through MahjongContext, so Awake sees whichever level is current when
	/// the scene loads.
	/// </summary>
	private Level currentLevel { get { return currentCampaign.CurrentLevel; } }
	private Campaign currentCampaign { get { return campaignManager.CurrentCampaign; } }
	private CampaignManager campaignManager { get { return MahjongContext.GameManager.CampaignManager; } }
	
	
	
	protected override void Awake()
	{
		base.Awake();
		// These checks run after base.Awake. The adapter is checked before the events handler that
		// wraps it is built.
		if (GameCamera == null) {
			throw new ArgumentNullException("GameCamera");
		}
		if (GameAdapter == null) {
			throw new ArgumentNullException("GameAdapter");
		}
		// Wraps the adapter with a gold-dragons counter built with 480f; the handler's event
		// registration is tied to OnEnable and OnDisable below.
		gameAdapterEventsHandler = new GameAdapterEventsHandler(GameAdapter, new GoldDragonsMinutesPerLevelCounter(480f));
		if (GUIInteractionManager == null) {
			throw new ArgumentNullException("GUIInteractionManager");
		}
		gameTextFactory = new GameTextFactory(GameAdapter);
		if (gameTextFactory == null) {
			throw new ArgumentNullException ("gameTextFactory");
		}
		// Must run before InitTimeBar, which divides the best time by the countdown length set
		// here.
		InitTimeController();
		if (DisplaySettings.ShouldDisplayTimeBar == true) {
			InitTimeBar();
		}
	}
	
	protected override void OnEnable()
	{
		base.OnEnable();
		// Pairs with the unregister in OnDisable, so the handlers stay attached only while the
		// component is enabled.
		gameAdapterEventsHandler.RegisterForGameAdapterEvents();
	}
	
	protected override void OnDisable()
	{
		base.OnDisable();
		gameAdapterEventsHandler.UnregisterForGameAdapterEvents();
	}

	private void InitTimeController()
	{
		// GetGameTimeInSeconds returns 480 for any level, so every level counts down 480 seconds.
		float gameTimeInSeconds = GetGameTimeInSeconds(currentLevel);
		GameAdapter.SetGameTimeInSeconds(gameTimeInSeconds);
	}
	
	private void InitTimeBar()
	{
		IList<SocialProgressViewEntry> progressViewEntries = new List<SocialProgressViewEntry>();
		// Only a level with a best time gets a marker; otherwise the bar is built with no entries.
		if (currentLevel.BestTime.HasValue) {
			// The marker uses the logged-in user's picture when there is one and it is a
			// Texture2D, and null otherwise.
			Texture2D facebookPicture = FacebookManager.LoggedInUser != null ? FacebookManager.LoggedInUser.Picture as Texture2D : null;
			// The marker's position is the best time over the countdown length, for example 240 s
			// of 480 gives 0.5.
			progressViewEntries.Add(new SocialProgressViewEntry(facebookPicture, currentLevel.BestTime.GetValueOrDefault() / GameAdapter.TimeController.CountDownTimeInSeconds));
		}
		progressView = new MahjongSocialProgressView(progressViewEntries, GuiTextureProvider, 1f);
	}
	
	
	protected override void Start()
	{
		base.Start();
		AnalyticsManager.LogPageNameGameplay ();
	}
	
	protected override void Update()
	{
		base.Update();
		if (DisplaySettings.ShouldDisplayTimeBar) {
			UpdateTimeBar();
		}
	}
	
	private void UpdateTimeBar()
	{
		// Once the game ends, the bar keeps its last progress value.
		if (! GameAdapter.IsGameEnded) {
			progressView.Progress = GameAdapter.TimeController.Progress;
		}
	}
	
	protected override void OnGUI()
	{
		base.OnGUI();
		if (ShouldDrawGamePlayGUI) {
			DrawGamePlayGUI();
		}
	}
	
	private bool ShouldDrawGamePlayGUI
	{
		get
		{
			// Every gameplay control stops drawing once the game is cleared or over.
			return ! (GameAdapter.IsGameClear || GameAdapter.IsGameOver);
		}
	}

	/// <summary>
	/// The placeholder is drawn before the positions are computed from it on the first frame;
	/// the texts are refreshed once those params exist.
	/// </summary>
	private void DrawGamePlayGUI()
	{
		DrawPlaceholderLabel();
		if (initialized == false) {
			// Runs once. Later frames reuse these params even though the placeholder is drawn
			// again on each frame.
			UpdateGamePlayGUIPositions();
			SetInitialized();
		}
		UpdateGamePlayGUITexts();
		DrawBackButton();
		// The adapter's flags set GUI.enabled for each button, so a disabled button still draws
		// but cannot be pressed.
		DrawFlashingShuffleButton(GameAdapter.CanShuffleTiles);
		DrawHintButton(GameAdapter.CanRequestHint);
		DrawUndoButton(GameAdapter.CanUndo);
		DrawPossibleMatchesLabel();
		DrawCurrentTimeLabel();
		DrawScoreLabel(GameAdapter.Score);
		if (DisplaySettings.ShouldDisplayTimeBar) {
			DrawProgressView();
		}
	}
	
	
	private void DrawPlaceholderLabel()
	{
		// Begins a top-left GUISizer block, while every control drawn after it uses bottom-left.
		GUISizer.BeginGUI(GUISizer.PositionDef.TOP_LEFT);
		GUISizer.MakeLabel (placeholder, GUISkin.label, string.Empty);
		GUISizer.EndGUI();
	}

	private void UpdateGamePlayGUIPositions()
	{
		// Stacks the controls in one column at placeholder.x with a 2.5 gap. Undo sits at the
		// placeholder's y; hint and back step to lower y by height plus the gap, and shuffle and
		// possible matches step to higher y. For example, with y 100 and height 40: hint is at
		// 57.5, back at 15, shuffle at 142.5 and matches at 185.
		float spaceBetweenButtonsAlongY = 2.5f;
		undo = new GUISizer.GUIParams (placeholder.x, placeholder.y, placeholder.width, placeholder.height, string.Empty);
		hint = new GUISizer.GUIParams(placeholder.x, undo.y - undo.height - spaceBetweenButtonsAlongY, placeholder.width, placeholder.height, string.Empty);
		back = new GUISizer.GUIParams(placeholder.x, hint.y - hint.height - spaceBetweenButtonsAlongY, placeholder.width, placeholder.height, string.Empty);
		// The time label overlaps back, sitting 0.85 of a height below it, for example 15 - 34 =
		// -19 with height 40.
		currentTime = new GUISizer.GUIParams(placeholder.x, back.y - back.height * 0.85f, placeholder.width, placeholder.height, string.Empty);
		shuffle = new GUISizer.GUIParams(placeholder.x, undo.y + undo.height + spaceBetweenButtonsAlongY, placeholder.width, placeholder.height, string.Empty);
		possibleMatches = new GUISizer.GUIParams(placeholder.x, shuffle.y + shuffle.height + spaceBetweenButtonsAlongY, placeholder.width, placeholder.height, string.Empty);
		// Score sits 0.825 of a height past possible matches, for example 185 + 33 = 218.
		score = new GUISizer.GUIParams(placeholder.x, possibleMatches.y + possibleMatches.height * 0.825f, placeholder.width, placeholder.height, string.Empty);
	}
	
	private void SetInitialized()
	{
		initialized = true;
	}


	private void DrawBackButton()
	{
		GUISizer.BeginGUI(GUISizer.PositionDef.BOTTOM_LEFT);
		if (GUISizer.ButtonPressed(back, gamePlayBackButtonStyle)) {
			HandleBackButtonPressed();
			// Reported after the handler runs, so the interaction manager learns of each GUI
			// click.
			NotifyGUIClicked();
		}
		GUISizer.EndGUI();
	}

	private void DrawFlashingShuffleButton(bool enabled)
	{
		// Without a pending shuffle the button draws at the current GUI alpha. shuffleAlpha keeps
		// its last value for the next time flashing starts.
		if (! GameAdapter.IsShuffleNeeded) {
			DrawShuffleButton(enabled);
			return;
		}

		// Same ping-pong as the next button on the clear screen, between 0.1 and 0.9: a fade
		// toward 0 flips to brightening toward 1, and reaching 0.9 flips it back. Each frame
		// covers a frame-rate-dependent fraction of the gap, for example 0.9 to about 0.885 in one
		// frame at 60 fps.
		if (shuffleAlpha <= 0.1f)  {
			shuffleFading = false;
		} else if (shuffleAlpha >= 0.9f) {
			shuffleFading = true;
		}
		if (shuffleFading) {
			shuffleAlpha = Mathf.Lerp(shuffleAlpha, 0f, Time.deltaTime);
		} else  {
			shuffleAlpha = Mathf.Lerp(shuffleAlpha, 1f, Time.deltaTime);
		}
		Color newColor = GUI.color;
		newColor.a = shuffleAlpha;
		GUI.color = newColor;
		DrawShuffleButton(enabled);
		// The alpha is reset after drawing so later controls are not tinted.
		newColor.a = 1f;
		GUI.color = newColor;
	}
	
	private void DrawShuffleButton(bool enabled)
	{
		GUISizer.BeginGUI(GUISizer.PositionDef.BOTTOM_LEFT);
		// GUI.enabled is global state, so it is set back to true before EndGUI to keep the next
		// control enabled.
		GUI.enabled = enabled;
		if (GUISizer.ButtonPressed(shuffle, shuffleButtonStyle)) {
			HandleShuffleButtonPressed();
			NotifyGUIClicked ();
		}
		GUI.enabled = true;
		GUISizer.EndGUI();
	}

	private void DrawHiddenShuffleButton()
	{
		// Draws the shuffle params with no style and empty text, and handles a press the same way
		// the visible button does.
		shuffle.text = string.Empty;
		GUISizer.BeginGUI(GUISizer.PositionDef.BOTTOM_LEFT);
		if (GUISizer.ButtonPressed(shuffle)) {
			HandleShuffleButtonPressed();
			NotifyGUIClicked ();
		}
		GUISizer.EndGUI();
	}

	private void DrawHintButton(bool enabled)
	{
		GUISizer.BeginGUI(GUISizer.PositionDef.BOTTOM_LEFT);
		GUI.enabled = enabled;
		if (GUISizer.ButtonPressed(hint, hintButtonStyle)) {
			HandleHintButtonPressed();
			NotifyGUIClicked ();
		}
		GUI.enabled = true;
		GUISizer.EndGUI();
	}
	
	private void DrawUndoButton(bool enabled)
	{
		GUISizer.BeginGUI(GUISizer.PositionDef.BOTTOM_LEFT);
		GUI.enabled = enabled;
		if (GUISizer.ButtonPressed(undo, undoButtonStyle)) {
			HandleUndoButtonPressed();
			NotifyGUIClicked ();
		}
		GUI.enabled = true;
		GUISizer.EndGUI();
	}
	
	private void DrawPossibleMatchesLabel()
	{
		GUISizer.BeginGUI(GUISizer.PositionDef.BOTTOM_LEFT);
		GUISizer.MakeLabel(possibleMatches, matchesLabelStyle, string.Empty);
		GUISizer.EndGUI();
	}
	
	private void DrawCurrentTimeLabel()
	{
		GUISizer.BeginGUI(GUISizer.PositionDef.BOTTOM_LEFT);
		GUISizer.MakeLabel(currentTime, inGameTimeStatusLabelStyle, string.Empty);
		GUISizer.EndGUI();
	}
	
	private void DrawScoreLabel(int currentScore)
	{
		GUISizer.BeginGUI(GUISizer.PositionDef.BOTTOM_LEFT);
		// The score is formatted with int.ToString in the current culture.
		GUISizer.MakeLabel(score, inGameTimeStatusLabelStyle, currentScore.ToString());
		GUISizer.EndGUI();
	}

	private void DrawProgressView()
	{
		// A bar 15 wide and 225 tall, both scaled by GUIScaleFactor, placed 30 in from the right
		// edge and centred vertically. For example, at factor 2 on 1920x1080 it sits at x 1830, y
		// 315, 30 by 450. Screen.height / 2 is integer division, so odd heights round down.
		Rect rect = new Rect(Screen.width - 30f * GUIScaleFactor - 15f * GUIScaleFactor, Screen.height / 2 - 225f * GUIScaleFactor / 2f, 15f * GUIScaleFactor, 225f * GUIScaleFactor);
		progressView.Draw(rect);
	}

	
	
	
	
	
	
	
	private void HandleBackButtonPressed()
	{
		SoundManager.PlaySound(SoundManager.MenuSelected);
		ShowCloseGameDialog();
	}
	
	protected override void HandleDeviceBackButtonPressed ()
	{
		// The device back key skips the menu sound but shows the same dialog.
		ShowCloseGameDialog();
	}
	
	private void HandleShuffleButtonPressed()
	{
		// Shuffles first, then shakes the camera and vibrates the device as feedback.
		GameAdapter.Shuffle();
		ShakeGameCamera();
		VibrateDevice();
	}
	
	private void ShakeGameCamera()
	{
		// iTween reads its options from a Hashtable keyed by name; this shakes by 0.01 on x and y
		// for half a second.
		var hashTable = new Hashtable();
		hashTable.Add("x", 0.01f);
		hashTable.Add("y", 0.01f);
		hashTable.Add("time", 0.5f);
		iTween.ShakePosition(GameCamera.gameObject, hashTable);
	}
	
	private void VibrateDevice()
	{
		Handheld.Vibrate ();
	}
	
	private void HandleHintButtonPressed ()
	{
		GameAdapter.Hint();
	}

	private void HandleUndoButtonPressed()
	{
		GameAdapter.Undo();
	}

	/// <summary>
	/// Rebuilt on every frame from the text factory so the titles follow the adapter's state. Back
	/// and undo get no text here, and score gets its text in DrawScoreLabel.
	/// </summary>
	private void UpdateGamePlayGUITexts()
	{
		placeholder.text = " ";
		hint.text = gameTextFactory.MakeHintButtonTitle();
		shuffle.text = gameTextFactory.MakeShuffleButtonTitle();
		possibleMatches.text = gameTextFactory.MakePossibleMatchesLabelText();
		currentTime.text = gameTextFactory.MakeCurrentTimeLabelText();
	}

	private void NotifyGUIClicked()
	{
		GUIInteractionManager.SetGUIClicked();
	}
	
	private void ShowCloseGameDialog()
	{
		var modalWindow = ModalWindowDrawerFactory.YesNoModalWindow(StringHelper.CloseGameConfirmation);
		// Yes resumes play and clears the modal flag before hiding, then abandons the game once
		// the hide completes.
		modalWindow.YesButtonPressed += delegate {
			EnableGameObjectsUserInteraction();
			GUIInteractionManager.SetGUIClicked();
			ModalWindowManager.Hide(delegate {
				HandleGameAbandon();
			});
		};
		// No resumes play, clears the modal flag and hides the dialog.
		modalWindow.NoButtonPressed += delegate {
			EnableGameObjectsUserInteraction();
			GUIInteractionManager.SetGUIClicked();
			ModalWindowManager.Hide();
		};
		// Show's completion callback pauses the game and sets the modal flag, so play stops only
		// after the dialog appears.
		ModalWindowManager.Show(modalWindow, null, delegate {
			DisableGameObjectsUserInteraction ();
		});
	}
	
	private void HandleGameAbandon()
	{
		GameAdapter.AbandonGame();
	}
	
	private void DisableGameObjectsUserInteraction()
	{
		// The modal flag is set before pausing; EnableGameObjectsUserInteraction reverses both
		// steps in the opposite order.
		GUIInteractionManager.SetModalDisplayed(true);
		GameAdapter.PauseGame();
	}
	
	private void EnableGameObjectsUserInteraction()
	{
		GameAdapter.ResumeGame();
		GUIInteractionManager.SetModalDisplayed(false);
	}

	private float GetGameTimeInSeconds(Level level)
	{
		return 480f;
	}
}
