/*
 * Draws the level-selection screen for whichever campaign CampaignManager currently holds, as a
 * back button, a localized title and six level buttons. Each OnGUI pass first refreshes the button
 * texts from the campaign, then draws from top to bottom. When
 * DisplaySettings.ShouldDisplayMenusWithGoldDragons is set, each level is a texture-sized button
 * centred at a screen fraction, showing its number and three gold or gray dragon icons; otherwise
 * it is a GUISizer button labelled with the number and the best time. Pressing a level stores it
 * as the campaign's CurrentLevel and loads the GamePlay scene, while back loads the Campaigns
 * scene.
 */
using System.Linq;
using UnityEngine;
using QuaneLio.Common.Campaigns;
using QuaneLio.Common.Campaigns.Model;
using QuaneLio.MahjongBase.Dragons;

namespace QuaneLio.Games.CasualMahjong
{
	/**
	 * The campaign GUI scene
	 *
	 * 	This renders the level selection of the current campaign.
	 * */
	public class CampaignGUI : GUIBase
	{
		/// <summary>
		/// Backing fields for lazily built styles; each stays null until its property first runs,
		/// and the same instance is then reused on every OnGUI pass.
		/// </summary>
		private GUIStyle				_backButtonStyle;
		private GUIStyle				_titleLabelStyle;
		private GUIStyle				_campaignLevelButtonStyle;

		/// <summary>
		/// Layout parameters for the title and for each level slot; their text starts empty and
		/// UpdateCampaignGUITexts overwrites it on every OnGUI pass, so text assigned anywhere else
		/// does not last.
		/// </summary>
		private GUISizer.GUIParams		title = new GUISizer.GUIParams( GUISizer.PositionDef.Top, GUISizer.SizeDef.Large, string.Empty );
		private GUISizer.GUIParams		back = new GUISizer.GUIParams( GUISizer.PositionDef.TopLeft, GUISizer.SizeDef.Default, string.Empty );
		private GUISizer.GUIParams		one = new GUISizer.GUIParams( GUISizer.PositionDef.TopLeftLevel, GUISizer.SizeDef.Large, string.Empty );
		private GUISizer.GUIParams		two = new GUISizer.GUIParams( GUISizer.PositionDef.TopLevel, GUISizer.SizeDef.Large, string.Empty );
		private GUISizer.GUIParams		three = new GUISizer.GUIParams( GUISizer.PositionDef.TopRightLevel, GUISizer.SizeDef.Large, string.Empty );
		private GUISizer.GUIParams		four = new GUISizer.GUIParams( GUISizer.PositionDef.BottomLeftLevel, GUISizer.SizeDef.Large, string.Empty );
		private GUISizer.GUIParams		five = new GUISizer.GUIParams( GUISizer.PositionDef.BottomLevel, GUISizer.SizeDef.Large, string.Empty );
		private GUISizer.GUIParams		six = new GUISizer.GUIParams( GUISizer.PositionDef.BottomRightLevel, GUISizer.SizeDef.Large, string.Empty );

		private GUIStyle _btCampaignStyle;
		private GUIStyle _btCampaignTextStyle;

		/// <summary>
		/// Pixel layout values that InitGoldDragonsContentFields writes at the start of each
		/// gold-dragon button draw. MakeGoldDragonsContentRect and DrawGoldDragons read them, so
		/// they see zero or stale values if called before it.
		/// </summary>
		private float goldDragonSize;
		private float goldDragonRightSpace;
		private float goldDragonsLabel;
		private float goldDragonsContentWidth;
		private float goldDragonsContentHeight;
		private float goldDragonsBottomOffset;

		/// <summary>
		/// Created in Awake and asked how many gold dragons a level has earned; that count decides
		/// which of the three icons are gold.
		/// </summary>
		private GoldDragonsCounterBase goldDragonsCounter;



		private GUIStyle backButtonStyle 
		{
			get
			{
				if ( this._backButtonStyle == null )
				{
					// Copies the skin's "BackButton" style instead of changing the skin's own
					// instance. It then puts one texture on normal and onNormal and the pressed
					// texture on active and onActive, so the button looks the same whether or not
					// it is toggled.
					this._backButtonStyle = new GUIStyle( this.GUISkin.FindStyle( "BackButton" ) );
					Texture2D textureNormal = this.GuiTextureProvider.BtBack( );
					this._backButtonStyle.normal.background = textureNormal;
					this._backButtonStyle.onNormal.background = textureNormal;
					Texture2D textureActive = this.GuiTextureProvider.BtBack( true );
					this._backButtonStyle.active.background = textureActive;
					this._backButtonStyle.onActive.background = textureActive;
				}
				
				return this._backButtonStyle;
			}
		}

		private GUIStyle titleLabelStyle 
		{
			get
			{
				if ( this._titleLabelStyle == null )
				{
					this._titleLabelStyle = new GUIStyle( this.GUISkin.FindStyle( "CampaignLabel" ) );
				}
				
				return this._titleLabelStyle;
			}
		}
		
		private GUIStyle campaignLevelButtonStyle 
		{
			get
			{
				if ( this._campaignLevelButtonStyle == null )
				{
					// Built the same way as the back button style, using the large button
					// textures, and used only by the default layout.
					this._campaignLevelButtonStyle = new GUIStyle( this.GUISkin.FindStyle( "CampaignLevelButton" ) );
					Texture2D textureNormal = this.GuiTextureProvider.BtLarge( );
					this._campaignLevelButtonStyle.normal.background = textureNormal;
					this._campaignLevelButtonStyle.onNormal.background = textureNormal;
					Texture2D textureActive = this.GuiTextureProvider.BtLarge( true );
					this._campaignLevelButtonStyle.active.background = textureActive;
					this._campaignLevelButtonStyle.onActive.background = textureActive;
				}
				
				return this._campaignLevelButtonStyle;
			}
		}





		private GUIStyle btCampaignStyle
		{
			get
			{
				if (_btCampaignStyle == null)
				{
					// The shared helper builds the background style for gold-dragon layout
					// buttons; it runs once and the result is cached here.
					_btCampaignStyle = GUIStyleHelper.BtCampaignStyle (this.GUISkin, this.GuiTextureProvider );
				}
				
				return _btCampaignStyle;
			}
		}
		
		private GUIStyle btCampaignTextStyle
		{
			get
			{
				if (_btCampaignTextStyle == null)
				{
					_btCampaignTextStyle = GUIStyleHelper.BtCampaignTextStyle( this.GUISkin, this.GuiTextureProvider );
				}
				
				return _btCampaignTextStyle;
			}
		}

		protected override void Awake( )
		{
			base.Awake( );
			// Created before Start and before any OnGUI pass, so DrawGoldDragonsButton can
			// dereference it.
			goldDragonsCounter = new GoldDragonsMinutesPerLevelCounter(480f);
		}

		// --------------------------------------
		// protected MonoBehaviour methods
		// --------------------------------------
		protected override void Start( )
		{
			base.Start( );
			
			// Log the page name analytics when the campaign scene starts
			AnalyticsManager.LogPageNameCampaign( );
		}
		
		protected override void OnGUI( )
		{
			base.OnGUI( );
			
			// Do these here so this code is platform-agnostic and can be tested in the Unity editor
			UpdateCampaignGUITexts( );
			
			// Campaign gui drawing from top to bottom
			DrawBackButton( );
			DrawTitleLabel( );
			DrawOneButton( );
			DrawTwoButton( );
			DrawThreeButton( );
			DrawFourButton( );
			DrawFiveButton( );
			DrawSixButton( );
		}




		
		/// <summary>
		/// Rebuilds the title and level texts from the current campaign on every OnGUI call, so a
		/// new best time or locale shows without reloading the scene. It reads Levels[0] to
		/// Levels[5] directly, so the campaign must hold at least six levels. Example: level 1 with
		/// a best time gives "1", a newline and the formatted time; with no best time it gives "1"
		/// followed by an empty second line.
		/// </summary>
		private void UpdateCampaignGUITexts( )
		{
			this.title.text = this.LocaleHelper.GetText( this.currentCampaign.Name );

			this.one.text = "1" + "\n" + MakeBestTimeLabelText( this.currentCampaign.Levels[ 0 ] );
			this.two.text = "2" + "\n" + MakeBestTimeLabelText( this.currentCampaign.Levels[ 1 ] );
			this.three.text = "3" + "\n" + MakeBestTimeLabelText( this.currentCampaign.Levels[ 2 ] );
			this.four.text = "4" + "\n" + MakeBestTimeLabelText( this.currentCampaign.Levels[ 3 ] );
			this.five.text = "5" + "\n" + MakeBestTimeLabelText( this.currentCampaign.Levels[ 4 ] );
			this.six.text = "6" + "\n" + MakeBestTimeLabelText( this.currentCampaign.Levels[ 5 ] );
		}

		/// <summary>
		/// Returns an empty string when the level has no recorded best time. Otherwise it converts
		/// the stored value to a TimeSpan and formats it through TimeDisplayHelper.
		/// </summary>
		public string MakeBestTimeLabelText(Level level)
		{
			if (!level.BestTime.HasValue)
			{
				return string.Empty;
			}

			return TimeDisplayHelper.FormattedTime(TimeDisplayHelper.GetTimeSpan(level.BestTime.Value), string.Empty);
		}

		
		private void DrawBackButton( )
		{
			GUISizer.BeginGUI( GUISizer.PositionDef.TopLeftLevel );
			// BeginGUI and EndGUI must stay paired, so the press is handled inside the block
			// rather than by returning early.
			if ( GUISizer.ButtonPressed( this.back, this.backButtonStyle ) )
			{
				this.HandleBackButtonPressed();
			}
			GUISizer.EndGUI( );
		}
		
		private void DrawTitleLabel( )
		{
			GUISizer.BeginGUI( GUISizer.PositionDef.TopLevel );
			GUISizer.MakeLabel( this.title, this.titleLabelStyle, string.Empty );
			GUISizer.EndGUI( );
		}

		private void DrawOneButton()
		{
			// Both layouts use zero-based level index 0 here. The gold-dragon layout centres this
			// button at 17.5% of the screen width and half the height, for example (224, 360) on a
			// 1280x720 screen. The other five buttons follow the same grid, with columns at 17.5%,
			// 50% and 82.5% of the width and rows at 50% and 82.5% of the height.
			if (DisplaySettings.ShouldDisplayMenusWithGoldDragons)
			{
				DrawGoldDragonsButton(0, Screen.width * 0.175f, Screen.height * 0.5f);
				return;
			}
			
			this.DrawDefaultButton( GUISizer.PositionDef.TopLeftLevel, this.one, 0);
		}

		private void DrawTwoButton()
		{
			if (DisplaySettings.ShouldDisplayMenusWithGoldDragons)
			{
				DrawGoldDragonsButton(1, Screen.width * 0.5f, Screen.height * 0.5f);
				return;
			}
			
			this.DrawDefaultButton( GUISizer.PositionDef.TopLevel, this.two, 1);
		}

		private void DrawThreeButton()
		{
			if (DisplaySettings.ShouldDisplayMenusWithGoldDragons)
			{
				DrawGoldDragonsButton(2, Screen.width * 0.825f, Screen.height * 0.5f);
				return;
			}
			
			this.DrawDefaultButton( GUISizer.PositionDef.TopRightLevel, this.three, 2);
		}

		private void DrawFourButton()
		{
			if (DisplaySettings.ShouldDisplayMenusWithGoldDragons)
			{
				DrawGoldDragonsButton(3, Screen.width * 0.175f, Screen.height * 0.825f);
				return;
			}
			
			this.DrawDefaultButton( GUISizer.PositionDef.BottomLeftLevel, this.four, 3);
		}

		private void DrawFiveButton()
		{
			if (DisplaySettings.ShouldDisplayMenusWithGoldDragons)
			{
				DrawGoldDragonsButton(4, Screen.width * 0.5f, Screen.height * 0.825f);
				return;
			}
			
			this.DrawDefaultButton( GUISizer.PositionDef.BottomLevel, this.five, 4);
		}

		private void DrawSixButton()
		{
			if (DisplaySettings.ShouldDisplayMenusWithGoldDragons)
			{
				DrawGoldDragonsButton(5, Screen.width * 0.825f, Screen.height * 0.825f);
				return;
			}
			
			this.DrawDefaultButton( GUISizer.PositionDef.BottomRightLevel, this.six, 5);
		}


		private void HandleBackButtonPressed( )
		{
			// The on-screen back button plays the selection sound before leaving; the device back
			// button below leaves without it.
			SoundManager.PlaySound( SoundManager.MenuSelected );
			LoadPreviousScene();
		}

		protected override void HandleDeviceBackButtonPressed( )
		{
			LoadPreviousScene();
		}

		private void LoadPreviousScene()
		{
			Application.LoadLevel("Campaigns");
		}
		
		private void HandleCampaignLevelButtonPressed(int level)
		{			
			// Stores the chosen level on the current campaign before the scene load, so the
			// selection is already in place when GamePlay starts. The level argument is a
			// zero-based index into Levels.
			this.currentCampaign.CurrentLevel = this.currentCampaign.Levels[ level ];
			
			SoundManager.PlaySound( SoundManager.MenuSelected );
			Application.LoadLevel( "GamePlay" );
		}
		
		private bool IsLevelEnabled(int level)
		{
			// The easter egg flag unlocks every level; otherwise the campaign decides for each
			// zero-based index.
			return EasterEggManager.EasterEggEnabled || this.currentCampaign.IsLevelEnabled( level );
		}




		private void DrawDefaultButton( GUISizer.PositionDef position, GUISizer.GUIParams guiParams, int level)
		{
			GUISizer.BeginGUI( position );
			// GUI.enabled greys out and blocks only the controls drawn after it, so it is set just
			// before this button and reset to true afterwards. Without the reset, every control
			// drawn later in the pass would take on this level's locked state.
			GUI.enabled = IsLevelEnabled( level );
			if ( GUISizer.ButtonPressed( guiParams, this.campaignLevelButtonStyle ) )
			{
				HandleCampaignLevelButtonPressed( level );
			}
			GUI.enabled = true;
			GUISizer.EndGUI( );
		}

		/// <summary>
		/// The enabled state is set before any drawing, so the background button, number label and
		/// dragon icons of a locked level all appear disabled together. The content fields are
		/// refreshed before the content rect is built, because that rect and DrawGoldDragons read
		/// them. The background is drawn first so the label and icons render on top of it, and the
		/// lambda captures level and runs only when the button is clicked.
		/// </summary>
		private void DrawGoldDragonsButton(int level, float centerX, float centerY)
		{
			Level campaignLevel = currentCampaign.Levels[level];
			GUI.enabled = IsLevelEnabled(level);

			var buttonRect = MakeButtonRect(centerX, centerY);

			InitGoldDragonsContentFields();
			Rect goldDragonsContentRect = MakeGoldDragonsContentRect(buttonRect);

			DrawBackgroundButton(buttonRect, () => HandleCampaignLevelButtonPressed(level));
			DrawLevelNumber(buttonRect, (level + 1).ToString());
			DrawGoldDragons(goldDragonsContentRect, goldDragonsCounter.GetGoldDragons(campaignLevel));

			GUI.enabled = true;
		}

		/// <summary>
		/// The button takes the pixel size of the campaign button texture and is centred on the
		/// given point. For example, a 200x150 texture centred at (640, 360) gives a rect at (540,
		/// 285) sized 200x150.
		/// </summary>
		Rect MakeButtonRect(float centerX, float centerY)
		{
			// rect
			var buttonTexture = GetButtonImage();
			float width = buttonTexture.width;
			float height = buttonTexture.height;
			float left = centerX - width * 0.5f;
			float top = centerY - height * 0.5f;
			return new Rect(left, top, width, height);
		}

		void InitGoldDragonsContentFields()
		{
			float scaleFactor = GUIScaleFactor;

			// With scale 1 the three 30-pixel icons step by 30 - 6 = 24 pixels, so each overlaps
			// the next by 6 and the row spans 30*3 - 6*2 = 78 pixels. GUIScaleFactor is read again
			// on every call.
			goldDragonSize = 30f * scaleFactor;
			goldDragonRightSpace = -6f * scaleFactor;
			goldDragonsContentWidth = goldDragonSize * 3f +
				goldDragonRightSpace * 2f;
			goldDragonsContentHeight = 40f * scaleFactor;
			goldDragonsBottomOffset = 12f * scaleFactor;
		}

		/// <summary>
		/// Centres the dragon row horizontally on the button and starts it goldDragonsBottomOffset
		/// above the button's vertical middle. For example, a button at y 285 with height 150 at
		/// scale 1 gives a top of 285 + 75 - 12 = 348.
		/// </summary>
		Rect MakeGoldDragonsContentRect(Rect buttonRect)
		{
			float width = goldDragonsContentWidth;
			float height = goldDragonsContentHeight;
			float left = buttonRect.x + buttonRect.width * 0.5f - width * 0.5f;
			float top = buttonRect.y + buttonRect.height * 0.5f - goldDragonsBottomOffset;
			return new Rect(left, top, width, height);
		}

		void DrawBackgroundButton(Rect buttonRect, System.Action buttonPressed)
		{
			// GUI.Button returns true only on the pass in which the click completes; the callback
			// is optional and is skipped when null.
			if (GUI.Button(buttonRect, string.Empty, this.btCampaignStyle))
			{
				if (buttonPressed != null)
				{
					buttonPressed();
				}
			}
		}

		void DrawLevelNumber(Rect buttonRect, string text)
		{
			// label content rect
			float width = buttonRect.width;
			// The number label fills the top 45% of the button, above the dragon row that starts
			// near its middle.
			float height = buttonRect.height * 0.45f;
			float left = buttonRect.x;
			float top = buttonRect.y;
			Rect labelRect = new Rect(left, top, width, height);

			// Label contents
			GUI.Label(labelRect, text, this.btCampaignTextStyle);
		}

		void DrawGoldDragons(Rect contentRect, int goldDragonsCount)
		{
			Texture2D texture;

			// gold dragon 1
			texture = GetGoldDragonImage(1, goldDragonsCount);
			// Icon n (1 to 3) sits at contentRect.x + (n - 1) * (goldDragonSize +
			// goldDragonRightSpace), as a goldDragonSize square. It is drawn with GUIStyle.none so
			// only the texture shows.
			float width = goldDragonSize;
			float height = goldDragonSize;
			float left = contentRect.x;
			float top = contentRect.y;
			Rect rect = new Rect(left, top, width, height);

			GUI.Box(rect, texture, GUIStyle.none);

			// gold dragon 2
			texture = GetGoldDragonImage(2, goldDragonsCount);
			width = goldDragonSize;
			height = goldDragonSize;
			left = contentRect.x + goldDragonSize + goldDragonRightSpace;
			top = contentRect.y;
			rect = new Rect(left, top, width, height);
			
			GUI.Box(rect, texture, GUIStyle.none);

			// gold dragon 3
			texture = GetGoldDragonImage(3, goldDragonsCount);
			width = goldDragonSize;
			height = goldDragonSize;
			left = contentRect.x + (goldDragonSize + goldDragonRightSpace) * 2f;
			top = contentRect.y;
			rect = new Rect(left, top, width, height);
			
			GUI.Box(rect, texture, GUIStyle.none);
		}
		
		Texture2D GetButtonImage()
		{
			return this.GuiTextureProvider.BtCampaigns();
		}
		
		private Texture2D GetGoldDragonImage(int screenPosition, int levelGoldenDragons)
		{
			// Icon positions up to the earned count are gold and the rest are gray. For example, a
			// count of 2 gives gold, gold, gray; a count of 0 gives all gray; and any count of 3
			// or more gives all gold.
			if (screenPosition <= levelGoldenDragons)
			{
				return GuiTextureProvider.LbDragon();
			}

			return GuiTextureProvider.LbGrayDragon();
		}







		// --------------------------------------
		// private properties
		// --------------------------------------
		
		private Campaign currentCampaign { get { return campaignManager.CurrentCampaign; } }
		/// <summary>
		/// The manager is resolved through MahjongContext on each access rather than cached, so
		/// currentCampaign reflects whatever campaign the manager holds on the next OnGUI pass.
		/// </summary>
		private CampaignManager campaignManager { get { return MahjongContext.GameManager.CampaignManager; } }
	}
}
