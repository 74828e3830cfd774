/*
 * Draws the campaign-selection screen: a main-menu button, a localized title, and buttons for the
 * Easy, Traditional, White, Yellow, Orange and Magenta campaigns, which it looks up by name in
 * CampaignManager. Update recomputes one completion flag per campaign from IsFullyUnlocked or the
 * easter egg, and OnGUI uses these flags to chain unlocking: Easy is always enabled and each later
 * button takes the flag of the campaign before it. A button is drawn either through GUISizer with
 * a localized name or, when ShouldDisplayMenusWithGoldDragons is set, as a texture-sized button
 * showing the name, one dragon icon and an earned/available count. Pressing a campaign makes it
 * CampaignManager.CurrentCampaign, which CampaignGUI reads, and loads the Campaign scene, while
 * back loads MainMenu.
 */
using System;
using System.Linq;
using UnityEngine;
using QuaneLio.Common.Campaigns;
using QuaneLio.Common.Campaigns.Model;
using QuaneLio.MahjongBase.Dragons;

namespace QuaneLio.Games.CasualMahjong
{
	/**
     * The campaigns GUI scene
     * 
     * 	This renders the campaign selection.
     * */
	public class CampaignsGUI : GUIBase
	{
		/// <summary>
		/// Backing fields for styles that are built on first access and reused afterwards.
		/// </summary>
		private GUIStyle				_mainMenuButtonStyle;
		private GUIStyle				_titleLabelStyle;
		private GUIStyle				_campaignButtonStyle;
		
		/// <summary>
		/// Layout parameters for each button; UpdateGUITexts overwrites their text on every OnGUI
		/// pass.
		/// </summary>
		private GUISizer.GUIParams		title = new GUISizer.GUIParams( GUISizer.PositionDef.Top, GUISizer.SizeDef.Large, string.Empty );
		private GUISizer.GUIParams		backToMainMenu = new GUISizer.GUIParams( GUISizer.PositionDef.TopLeft, GUISizer.SizeDef.Default, string.Empty );
		private GUISizer.GUIParams		easy = new GUISizer.GUIParams( GUISizer.PositionDef.TopLeftLevel, GUISizer.SizeDef.Large, string.Empty );
		private GUISizer.GUIParams		traditional = new GUISizer.GUIParams( GUISizer.PositionDef.TopLevel, GUISizer.SizeDef.Large, string.Empty );
		private GUISizer.GUIParams		white = new GUISizer.GUIParams( GUISizer.PositionDef.TopRightLevel, GUISizer.SizeDef.Large, string.Empty );
		private GUISizer.GUIParams		yellow = new GUISizer.GUIParams( GUISizer.PositionDef.BottomLeftLevel, GUISizer.SizeDef.Large, string.Empty );
		private GUISizer.GUIParams		orange = new GUISizer.GUIParams( GUISizer.PositionDef.BottomLevel, GUISizer.SizeDef.Large, string.Empty );
		private GUISizer.GUIParams		magenta = new GUISizer.GUIParams( GUISizer.PositionDef.BottomRightLevel, GUISizer.SizeDef.Large, string.Empty );
		private GUISizer.GUIParams		blue = new GUISizer.GUIParams( GUISizer.PositionDef.BottomRightLevel, GUISizer.SizeDef.Large, string.Empty );

		/// <summary>
		/// Completion flags, one per campaign, recomputed on every Update by SetEnabledCampaigns.
		/// Each flag enables the next campaign's button rather than its own, so easyCompleted gates
		/// Traditional. They start false, so before the first Update only Easy would be enabled.
		/// </summary>
		private bool					easyCompleted;
		private bool					traditionalCompleted;
		private bool					whiteCompleted;
		private bool					yellowCompleted;
		private bool					orangeCompleted;
		private bool					magentaCompleted;
		private GUIStyle _btCampaignStyle;
		private GUIStyle _btCampaignTextStyle;

		/// <summary>
		/// Pixel layout for the gold-dragon content. InitGoldDragonsContentFields writes these
		/// values just before each gold-dragon button is laid out, and the rect and draw helpers
		/// read them.
		/// </summary>
		private float goldDragonSize;
		private float goldDragonRightSpace;
		private float goldDragonsLabel;
		private float goldDragonsContentWidth;
		private float goldDragonsContentHeight;
		private float goldDragonsBottomOffset;

		/// <summary>
		/// Created in Awake; supplies both the earned and the available gold dragon counts for a
		/// campaign.
		/// </summary>
		private GoldDragonsCounterBase goldDragonsCounter;

		private GUIStyle mainMenuButtonStyle 
		{
			get
			{
				if ( this._mainMenuButtonStyle == null )
				{
					// Copies the skin's "MainMenuButton" style so the skin itself is left
					// unchanged. It then sets the normal and onNormal backgrounds to one texture
					// and active and onActive to the pressed one.
					this._mainMenuButtonStyle = new GUIStyle( this.GUISkin.FindStyle( "MainMenuButton" ) );
					Texture2D textureNormal = this.GuiTextureProvider.BtMainMenu( );
					this._mainMenuButtonStyle.normal.background = textureNormal;
					this._mainMenuButtonStyle.onNormal.background = textureNormal;
					Texture2D textureActive = this.GuiTextureProvider.BtMainMenu( true );
					this._mainMenuButtonStyle.active.background = textureActive;
					this._mainMenuButtonStyle.onActive.background = textureActive;
				}
				
				return this._mainMenuButtonStyle;
			}
		}
		
		private GUIStyle titleLabelStyle 
		{
			get
			{
				if ( this._titleLabelStyle == null )
				{
					this._titleLabelStyle = new GUIStyle( this.GUISkin.FindStyle( "CampaignsLabel" ) );
				}
				
				return this._titleLabelStyle;
			}
		}
		
		
		private GUIStyle campaignButtonStyle 
		{
			get
			{
				if ( this._campaignButtonStyle == null )
				{
					// Style for campaign buttons in the default layout, built the same way from
					// the large button textures.
					this._campaignButtonStyle = new GUIStyle( this.GUISkin.FindStyle( "CampaignButton" ) );
					Texture2D textureNormal = this.GuiTextureProvider.BtLarge( );
					this._campaignButtonStyle.normal.background = textureNormal;
					this._campaignButtonStyle.onNormal.background = textureNormal;
					Texture2D textureActive = this.GuiTextureProvider.BtLarge( true );
					this._campaignButtonStyle.active.background = textureActive;
					this._campaignButtonStyle.onActive.background = textureActive;
				}
				
				return this._campaignButtonStyle;
			}
		}




		private GUIStyle btCampaignStyle
		{
			get
			{
				if (_btCampaignStyle == null)
				{
					// The shared helper builds the button background for the gold-dragon layout;
					// the result is cached after the first call.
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
			// Created before any OnGUI pass, where DrawGoldDragonsButton dereferences it.
			goldDragonsCounter = new GoldDragonsMinutesPerLevelCounter(480f);
		}
		// --------------------------------------
		// protected MonoBehaviour methods
		// --------------------------------------
		protected override void Start( )
		{
			base.Start( );
			
			// Log the page name analytics when the campaigns scene starts
			AnalyticsManager.LogPageNameCampaigns( );
		}
		
		protected override void Update( )
		{
			// Unity runs Update before OnGUI within a frame, so the completion flags read while
			// drawing are current for that frame.
			base.Update( );
			
			// Do this here so the code is platform-agnostic and testable in the unity editor
			SetEnabledCampaigns( );
		}
		
		protected override void OnGUI( )
		{
			base.OnGUI( );
			
			// Do these here so this code is platform-agnostic and can be tested in the Unity editor
			UpdateGUITexts( );
			
			
			// Campaigns gui drawing from top to bottom
			DrawBackToMainMenuButton( );
			DrawTitleLabel( );
			DrawEasyButton( );
			DrawTraditionalButton( );
			DrawWhiteButton( );
			DrawYellowButton( );
			DrawOrangeButton( );
			DrawMagentaButton( );
		}
		
		
		
		
		
		private void SetEnabledCampaigns( )
		{
			// The easter egg flag marks every campaign complete; otherwise each flag copies
			// IsFullyUnlocked. GetCampaign uses First, which throws InvalidOperationException when
			// no campaign has the exact name, so all six of these names must exist in
			// CampaignManager.Campaigns.
			this.easyCompleted = EasterEggManager.EasterEggEnabled || this.GetCampaign( "Easy" ).IsFullyUnlocked;
			this.traditionalCompleted = EasterEggManager.EasterEggEnabled || this.GetCampaign( "Traditional" ).IsFullyUnlocked;
			this.whiteCompleted = EasterEggManager.EasterEggEnabled || this.GetCampaign( "White" ).IsFullyUnlocked;
			this.yellowCompleted = EasterEggManager.EasterEggEnabled || this.GetCampaign( "Yellow" ).IsFullyUnlocked;
			this.orangeCompleted = EasterEggManager.EasterEggEnabled || this.GetCampaign( "Orange" ).IsFullyUnlocked;
			this.magentaCompleted = EasterEggManager.EasterEggEnabled || this.GetCampaign( "Magenta" ).IsFullyUnlocked;
		}

		private void UpdateGUITexts()
		{
			// The title and campaign names go through LocaleHelper on every pass, so a locale
			// change shows on the next OnGUI call. The same strings serve as campaign names in
			// GetCampaign.
			this.title.text = LocaleHelper.GetText( "Campaigns" );
			this.easy.text = LocaleHelper.GetText("Easy");
			this.traditional.text = LocaleHelper.GetText("Traditional");
			this.white.text = LocaleHelper.GetText("White");
			this.yellow.text = LocaleHelper.GetText("Yellow");
			this.orange.text = LocaleHelper.GetText("Orange");
			this.magenta.text = LocaleHelper.GetText("Magenta");
			this.blue.text = LocaleHelper.GetText("Blue");
		}
		
		private void DrawBackToMainMenuButton( )
		{
			GUISizer.BeginGUI( GUISizer.PositionDef.TopLeftLevel );
			// BeginGUI and EndGUI must stay paired, so the press is handled inside the block
			// rather than by returning early.
			if ( GUISizer.ButtonPressed( this.backToMainMenu, this.mainMenuButtonStyle ) )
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
		
		private void DrawEasyButton()
		{
			// Easy's button is always enabled. The gold-dragon layout centres it at 17.5% of the
			// width and half the height, for example (224, 360) on a 1280x720 screen; later
			// buttons use the 50% and 82.5% columns and a second row at 82.5% of the height.
			Campaign campaign = this.GetCampaign("Easy");
			
			if ( DisplaySettings.ShouldDisplayMenusWithGoldDragons )
			{
				DrawGoldDragonsButton( true, campaign, Screen.width * 0.175f, Screen.height * 0.5f );
				return;
			}
			
			this.DrawDefaultButton( GUISizer.PositionDef.TopLeftLevel, this.easy, campaign, true);
		}
		
		private void DrawTraditionalButton()
		{
			Campaign campaign = this.GetCampaign("Traditional");
			
			if ( DisplaySettings.ShouldDisplayMenusWithGoldDragons )
			{
				// Traditional unlocks from Easy's flag; each following campaign likewise uses the
				// flag of the campaign before it in the drawing order.
				DrawGoldDragonsButton( this.easyCompleted, campaign, Screen.width * 0.5f, Screen.height * 0.5f );
				return;
			}
			
			this.DrawDefaultButton( GUISizer.PositionDef.TopLevel, this.traditional, campaign, this.easyCompleted);
		}
		
		private void DrawWhiteButton()
		{
			Campaign campaign = this.GetCampaign("White");
			
			if ( DisplaySettings.ShouldDisplayMenusWithGoldDragons )
			{
				DrawGoldDragonsButton( this.traditionalCompleted, campaign, Screen.width * 0.825f, Screen.height * 0.5f );
				return;
			}
			
			this.DrawDefaultButton( GUISizer.PositionDef.TopRightLevel, this.white, campaign, this.traditionalCompleted);
		}
		
		private void DrawYellowButton()
		{
			Campaign campaign = this.GetCampaign("Yellow");
			
			if ( DisplaySettings.ShouldDisplayMenusWithGoldDragons )
			{
				DrawGoldDragonsButton( this.whiteCompleted, campaign, Screen.width * 0.175f, Screen.height * 0.825f );
				return;
			}
			
			this.DrawDefaultButton( GUISizer.PositionDef.BottomLeftLevel, this.yellow, campaign, this.whiteCompleted );
		}
		
		private void DrawOrangeButton()
		{
			Campaign campaign = this.GetCampaign("Orange");
			
			if ( DisplaySettings.ShouldDisplayMenusWithGoldDragons )
			{
				DrawGoldDragonsButton( this.yellowCompleted, campaign, Screen.width * 0.5f, Screen.height * 0.825f );
				return;
			}
			
			this.DrawDefaultButton( GUISizer.PositionDef.BottomLevel, this.orange, campaign, this.yellowCompleted);
		}
		
		private void DrawMagentaButton()
		{
			Campaign campaign = this.GetCampaign("Magenta");
			
			if ( DisplaySettings.ShouldDisplayMenusWithGoldDragons )
			{
				DrawGoldDragonsButton( this.orangeCompleted, campaign, Screen.width * 0.825f, Screen.height * 0.825f );
				return;
			}
			
			this.DrawDefaultButton( GUISizer.PositionDef.BottomRightLevel, this.magenta, campaign, this.orangeCompleted );
		}
		
		private void DrawBlueButton()
		{
			// Gated on the Magenta flag. In the gold-dragon layout it is centred at 75% of the
			// width and height; in the default layout it uses the BottomRightLevel slot, which
			// Magenta also uses.
			Campaign campaign = this.GetCampaign("Blue");
			
			if ( DisplaySettings.ShouldDisplayMenusWithGoldDragons )
			{
				DrawGoldDragonsButton( this.magentaCompleted, campaign, Screen.width * 0.75f, Screen.height * 0.75f );
				return;
			}
			
			this.DrawDefaultButton( GUISizer.PositionDef.BottomRightLevel, this.blue, campaign, this.magentaCompleted );
		}
		
		
		private void HandleBackButtonPressed( )
		{
			// Plays the selection sound and returns to MainMenu; the device back button leaves
			// without the sound.
			SoundManager.PlaySound( SoundManager.MenuSelected );
			LoadPreviousScene();
		}
		
		protected override void HandleDeviceBackButtonPressed( )
		{
			LoadPreviousScene();
		}
		
		private void LoadPreviousScene()
		{
			Application.LoadLevel( "MainMenu" );
		}
		
		private void HandleCampaignButtonPressed(Campaign campaign)
		{
			// The campaign is stored before the scene load, so CampaignGUI, which reads
			// CurrentCampaign through its currentCampaign property, shows this campaign's levels.
			this.campaignManager.CurrentCampaign = campaign;
			
			SoundManager.PlaySound( SoundManager.MenuSelected );
			Application.LoadLevel( "Campaign" );
		}
		
		private Campaign GetCampaign(string campaignName)
		{
			// A linear search by exact, case-sensitive name on each call. It runs several times
			// per frame: once per drawn button and six times in SetEnabledCampaigns.
			return campaignManager.Campaigns.First( c => c.Name == campaignName );
		}

		private void DrawDefaultButton( GUISizer.PositionDef position, GUISizer.GUIParams guiParams, Campaign campaign, bool isEnabled )
		{
			GUISizer.BeginGUI( position );
			// GUI.enabled affects only the controls drawn after it, so it is set just before the
			// button and reset to true so the next button does not inherit a locked state.
			GUI.enabled = isEnabled;
			if ( GUISizer.ButtonPressed( guiParams, this.campaignButtonStyle ) )
			{
				HandleCampaignButtonPressed( campaign );
			}
			GUI.enabled = true;
			GUISizer.EndGUI( );
		}

		/// <summary>
		/// The enabled state is applied before drawing, so the background button and its overlays
		/// all appear disabled together. The content fields are refreshed before
		/// MakeGoldDragonsContentRect and the icon and count draws, because those read them. The
		/// background is drawn first so the name, icon and count render over it; the count text is
		/// earned/available, for example "5/18" for 5 of 18.
		/// </summary>
		private void DrawGoldDragonsButton( bool enabled, Campaign campaign, float centerX, float centerY )
		{
			GUI.enabled = enabled;

			var buttonRect = MakeButtonRect( centerX, centerY );

			InitGoldDragonsContentFields( );
			Rect goldDragonsContentRect = MakeGoldDragonsContentRect( buttonRect );

			DrawBackgroundButton( buttonRect, () => HandleCampaignButtonPressed( campaign ) );
			DrawCampaignName( buttonRect, LocaleHelper.GetText( campaign.Name ) );
			DrawGoldDragon( goldDragonsContentRect );
			DrawGoldDragons( goldDragonsContentRect, string.Format( "{0}/{1}", goldDragonsCounter.GetGoldDragons( campaign ), goldDragonsCounter.GetAvailableGoldDragons( campaign ) ) );

			GUI.enabled = true;
		}

		/// <summary>
		/// Sized by the campaign button texture in pixels and centred on the point. For example, a
		/// 200x150 texture at (640, 360) gives a rect at (540, 285).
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

			// At scale 1 the content is a 32-pixel icon, no gap and a 68-pixel label, so it is 100
			// pixels wide and 40 high and starts 14 pixels above the button's vertical middle.
			goldDragonSize = 32f * scaleFactor;
			goldDragonRightSpace = 0f * scaleFactor;
			goldDragonsLabel = 68f * scaleFactor;
			goldDragonsContentWidth = goldDragonSize + goldDragonRightSpace + goldDragonsLabel;
			goldDragonsContentHeight = 40f * scaleFactor;
			goldDragonsBottomOffset = 14f * scaleFactor;
		}

		Rect MakeGoldDragonsContentRect(Rect buttonRect)
		{
			float width = goldDragonsContentWidth;
			float height = goldDragonsContentHeight;
			// Centres the content horizontally on the button. For example, a button at x 540 with
			// width 200 and a content width of 100 gives a left edge of 540 + 100 - 50 = 590.
			float left = buttonRect.x + buttonRect.width * 0.5f - width * 0.5f;
			float top = buttonRect.y + buttonRect.height * 0.5f - goldDragonsBottomOffset;
			return new Rect(left, top, width, height);
		}

		void DrawBackgroundButton(Rect buttonRect, System.Action buttonPressed)
		{
			// GUI.Button reports true only on the pass in which the click completes; a null
			// callback is ignored.
			if (GUI.Button(buttonRect, string.Empty, this.btCampaignStyle))
			{
				if (buttonPressed != null)
				{
					buttonPressed();
				}
			}
		}

		void DrawCampaignName(Rect buttonRect, string text)
		{
			// label content rect
			float width = buttonRect.width;
			// The campaign name fills the top 45% of the button, above the icon row near its
			// middle.
			float height = buttonRect.height * 0.45f;
			float left = buttonRect.x;
			float top = buttonRect.y;
			Rect labelRect = new Rect(left, top, width, height);

			// Label contents
			GUI.Label(labelRect, text, this.btCampaignTextStyle);
		}

		void DrawGoldDragon(Rect contentRect)
		{
			// gold dragon content
			Texture2D texture = GetGoldDragonImage();
			float width = goldDragonSize;
			float height = goldDragonSize;
			float left = contentRect.x;
			float top = contentRect.y;
			Rect rect = new Rect(left, top, width, height);
			
			GUI.Box(rect, texture, GUIStyle.none);
		}

		void DrawGoldDragons(Rect contentRect, string text)
		{
			// label content rect
			float width = goldDragonsLabel;
			float height = goldDragonsContentHeight;
			// The count label starts right after the icon. At scale 1 with a content left edge of
			// 590, it spans 622 to 690.
			float left = contentRect.x + goldDragonSize + goldDragonRightSpace;
			float top = contentRect.y;
			Rect labelRect = new Rect(left, top, width, height);

			// Label contents
			GUI.Label(labelRect, text, this.btCampaignTextStyle);
		}
		
		Texture2D GetButtonImage()
		{
			return this.GuiTextureProvider.BtCampaigns();
		}
		
		Texture2D GetGoldDragonImage()
		{
			return GuiTextureProvider.LbDragon();
		}

		
		
		
		
		
		
		
		
		
		// --------------------------------------
		// private properties
		// --------------------------------------
		
		private CampaignManager campaignManager { get { return MahjongContext.GameManager.CampaignManager; } }
		private Campaign currentCampaign { get { return campaignManager.CurrentCampaign; } }
	}
}
