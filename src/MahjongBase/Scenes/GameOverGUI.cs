/*
 * Draws a centred game-over window with a gray dragon image, the localized game-over text and a
 * play-again button, and reports the page to analytics on Start. The text and window rectangle are
 * worked out once, on the first OnGUI pass. Each style is copied from the skin, scaled through the
 * texture provider and cached the first time it is used. Play again plays a sound and raises a
 * static event, and the device back button loads the "Campaign" scene.
 */
using UnityEngine;

namespace QuaneLio.MahjongBase.Scenes
{
	public class GameOverGUI : GUIBase
	{

		public delegate void PlayAgainButtonAction();
    /// <summary>
    /// Static, so subscribers are shared by every instance and stay attached across instances.
    /// </summary>
    public static event PlayAgainButtonAction OnPlayAgainButtonPressed;
    public const float BaseWidth = 480;
    public const float BaseHeight = 320;
    private GUIStyle _dragonGrayLabelStyle;
    private GUIStyle _statusLabelStyle;
    private GUIStyle _playAgainButtonStyle;
		
		/// <summary>
		/// Static and computed once from the screen width (960 wide gives 2). Later instances reuse
		/// it even if the width has changed.
		/// </summary>
		private static float? _scale;

		protected override void Start()
		{
			base.Start();

			AnalyticsManager.LogPageNameGameOver();
		}

		public static float Scale
		{
			get
      {
        if (_scale == null)
        {
          _scale = Screen.width / BaseWidth;
        }

        return _scale.Value;
      }
		}

		private GUIStyle dragonGrayLabelStyle
		{
			get
			{
				if (_dragonGrayLabelStyle == null)
				{
					// A copy, so scaling and swapping backgrounds leave the skin's shared style
					// untouched.
					_dragonGrayLabelStyle = new GUIStyle(GUISkin.FindStyle("DragonGrayLabel"));
					GUIStyleHelper.ScaleGUIStyle(_dragonGrayLabelStyle, GuiTextureProvider);

					var grayDragonTexture = GuiTextureProvider.LbGrayDragon();
					// Setting both normal and onNormal keeps the image the same in the on state.
					_dragonGrayLabelStyle.normal.background = grayDragonTexture;
					_dragonGrayLabelStyle.onNormal.background = grayDragonTexture;
				}

				return _dragonGrayLabelStyle;
			}
		}

		private GUIStyle statusLabelStyle
		{
			get
			{
				if (_statusLabelStyle == null)
				{
					_statusLabelStyle = new GUIStyle(GUISkin.FindStyle("Status"));
					GUIStyleHelper.ScaleGUIStyle(_statusLabelStyle, GuiTextureProvider);
				}

				return _statusLabelStyle;
			}
		}

		private GUIStyle playAgainButtonStyle
		{
			get
			{
				if (_playAgainButtonStyle == null)
				{
					_playAgainButtonStyle = new GUIStyle(GUISkin.FindStyle("PlayAgainButton"));
					GUIStyleHelper.ScaleGUIStyle(_playAgainButtonStyle, GuiTextureProvider);

					var playAgainButtonTexture = GuiTextureProvider.BtPlayAgain(false);
					_playAgainButtonStyle.normal.background = playAgainButtonTexture;
					_playAgainButtonStyle.onNormal.background = playAgainButtonTexture;

					// The pressed texture goes on active and onActive, so the button changes look
					// only while held.
					var playAgainButtonActiveTexture = GuiTextureProvider.BtPlayAgain(true);
					_playAgainButtonStyle.active.background = playAgainButtonActiveTexture;
					_playAgainButtonStyle.onActive.background = playAgainButtonActiveTexture;
				}

				return _playAgainButtonStyle;
			}
		}

		private bool initialized;
		private Rect windowRect;
		private string gameOver;

		protected override void OnGUI()
		{
			base.OnGUI();

			DrawGameOverGUI();
		}

		private void DrawGameOverGUI()
		{
			// Runs on the first pass only; the text is never read again, so a later locale change
			// is not shown here.
			if (!initialized)
			{
				UpdateGameOverGUITexts();
				InitGameOverWindow();
				SetInitialized();
			}

			DrawGameOverWindow ();
		}

		private void UpdateGameOverGUITexts()
		{
      gameOver = LocaleHelper.GetText("GameOver");
		}
		
		private void SetInitialized()
		{
			initialized = true;
		}

    private void InitGameOverWindow()
    {
			// Base size 316.8 × 208 scaled. At 960×640 the scale is 2, giving 633.6 × 416 placed
			// at (163.2, 112).
			var windowWidth = 316.8f * Scale;
			var windowHeight = 208f * Scale;

      windowRect = new Rect(Screen.width / 2 - windowWidth / 2, Screen.height / 2 - windowHeight / 2, windowWidth, windowHeight);
    }

    private void DrawGameOverWindow()
    {
      // Called on every OnGUI pass with window id 0 and no title, because immediate-mode windows
      // must be redrawn each frame.
      GUI.Window(0, windowRect, OnGameOverWindowGUI, string.Empty);
    }

    /// <summary>
    /// Flexible spaces centre each row sideways and spread the rows. The three trailing spaces
    /// outweigh the single gaps above, so the content sits toward the top.
    /// </summary>
    private void OnGameOverWindowGUI(int windowID)
    {
      GUILayout.BeginVertical();

      GUILayout.FlexibleSpace();

      GUILayout.BeginHorizontal();

      GUILayout.FlexibleSpace();

      DrawGrayDragonLabel();

      GUILayout.FlexibleSpace();

      GUILayout.EndHorizontal();

      GUILayout.FlexibleSpace();

      GUILayout.BeginHorizontal();


      GUILayout.BeginVertical();

      GUILayout.BeginHorizontal();

      GUILayout.FlexibleSpace();

      DrawGameOverLabel();

      GUILayout.FlexibleSpace();

      GUILayout.EndHorizontal();

      GUILayout.EndVertical();


      GUILayout.EndHorizontal();

      GUILayout.FlexibleSpace();

			GUILayout.BeginHorizontal();

			GUILayout.FlexibleSpace();

			DrawPlayAgainButton();

			GUILayout.FlexibleSpace();

			GUILayout.EndHorizontal();

			GUILayout.FlexibleSpace();

			GUILayout.FlexibleSpace();

			GUILayout.FlexibleSpace();

			GUILayout.EndVertical();
    }

    private void DrawGrayDragonLabel()
    {
      GUILayout.Label(string.Empty, dragonGrayLabelStyle);
    }

    private void DrawGameOverLabel()
    {
      GUILayout.Label(gameOver, statusLabelStyle);
    }

    private void DrawPlayAgainButton()
    {
      if (GUILayout.Button(string.Empty, playAgainButtonStyle))
      {
        HandlePlayAgainButtonPressed();
			}
    }

    private void HandlePlayAgainButtonPressed()
    {
      PlayMenuSelectedSound();
      // Raising with no subscribers would throw, so the event fires only when at least one handler
      // is attached.
      if (OnPlayAgainButtonPressed != null)
      {
        OnPlayAgainButtonPressed();
      }
    }

    private void HandleBackButtonPressed()
    {
      SoundManager.PlaySound(SoundManager.MenuSelected);
      LoadPreviousScene();
    }

    /// <summary>
    /// Unlike play again, this leaves without the menu sound.
    /// </summary>
    protected override void HandleDeviceBackButtonPressed()
    {
      LoadPreviousScene();
    }

    private void LoadPreviousScene()
    {
      Application.LoadLevel("Campaign");
    }

    private void PlayMenuSelectedSound()
    {
      SoundManager.PlaySound(SoundManager.MenuSelected);
    }
  }
}
