/*
 * Loads GUI textures from Unity Resources at paths of the form
 * "Textures/{scale}/{folder}/{filename}". Public getters choose a filename, usually a highlighted
 * variant when high is true, and hand it to a private helper that fixes the folder. Every helper
 * ends in GetTexture, which picks the scale folder from BaseScaleFactor unless the caller passes
 * an override. Each call performs a fresh Resources.Load, and a path with no asset yields null.
 */
using UnityEngine;

namespace QuaneLio.MahjongBase.UIProviders
{
	public class GUITextureProvider
	{
		/// <summary>
		/// Only 1, 2 and 4 map to their own folders; MakeSuffix sends any other value to the 1x
		/// folder.
		/// </summary>
		public readonly int BaseScaleFactor;
		
		public GUITextureProvider(int baseScaleFactor)
		{
			BaseScaleFactor = baseScaleFactor;
		}
		
		/// <summary>
		/// high selects the highlighted filename, and overridenScaleFactor replaces BaseScaleFactor
		/// for this load only.
		/// </summary>
		public Texture2D BtMainMenu(bool high = false, int? overridenScaleFactor = null)
		{
			string filename = high ? "MainMenuHighlighted"  : "MainMenu";
			
			return GetCampaignsButtonTexture(filename, overridenScaleFactor);
		}

		public Texture2D BtCampaigns(bool high = false, int? overridenScaleFactor = null)
		{
			string filename = high ? "BtCampaignsHighlighted"  : "BtCampaigns";

			return GetCampaignsButtonTexture(filename, overridenScaleFactor);
		}

		private Texture2D GetCampaignsButtonTexture(string filename, int? finalScaleFactor = null)
		{
			return GetTexture("Campaigns/Buttons", filename, finalScaleFactor);
		}

		private Texture2D GetCampaignsLabelTexture(string filename, int? finalScaleFactor = null)
		{
			return GetTexture("Campaigns/Labels", filename, finalScaleFactor);
		}

		public Texture2D BtMoreGames(bool high = false, int? overridenScaleFactor = null)
		{
			string filename = high ? "ButtonMoreGamesHigh" : "ButtonMoreGames";
			
			return GetCommonButtonTexture(filename, overridenScaleFactor);
		}

		public Texture2D BtCampaign(bool high = false, int? overridenScaleFactor = null)
		{
			string filename = high ? "ButtonHighlighted"  : "ButtonNormal";
			
			return GetCommonButtonTexture(filename, overridenScaleFactor);
		}

		public Texture2D BtLarge(bool high = false, int? overridenScaleFactor = null)
		{
			string filename = high ? "ButtonLargeHighlighted"  : "ButtonLarge";
			
			return GetCommonButtonTexture(filename, overridenScaleFactor);
		}

		public Texture2D BtPlay(bool high = false, int? overridenScaleFactor = null)
		{
			string filename = high ? "ButtonPlayHighlighted"  : "ButtonPlay";
			
			return GetCommonButtonTexture(filename, overridenScaleFactor);
		}

		/// <summary>
		/// Ignores high and returns the same "ButtonFacebook" texture in both states.
		/// </summary>
		public Texture2D BtFacebookLarge(bool high = false, int? overridenScaleFactor = null)
		{
			string filename = "ButtonFacebook";
			
			return GetCommonButtonTexture(filename, overridenScaleFactor);
		}

		public Texture2D BtBack(bool high = false, int? overridenScaleFactor = null)
		{
			string filename = high ? "BackHighlighted"  : "Back";

			return GetCommonButtonTexture(filename, overridenScaleFactor);
		}

		public Texture2D BtNext(bool high = false, int? overridenScaleFactor = null)
		{
			string filename = high ? "NextHighlighted" : "Next";

			return GetCommonButtonTexture(filename, overridenScaleFactor);
		}

		public Texture2D BtSettings(bool high = false, int? overridenScaleFactor = null)
		{
			string filename = high ? "ButtonSettingsHigh" : "ButtonSettings";
			
			return GetCommonButtonTexture(filename, overridenScaleFactor);
		}

		public Texture2D BtLeaderboard(bool high = false, int? overridenScaleFactor = null)
		{
			string filename = high ? "ButtonLeaderboardHigh" : "ButtonLeaderboard";
			
			return GetCommonButtonTexture(filename, overridenScaleFactor);
		}

		/// <summary>
		/// Label getters take no scale override, so they always load at BaseScaleFactor.
		/// </summary>
		public Texture2D LbDragon()
		{
			string filename = "Dragon";
			
			return GetCommonLabelTexture(filename);
		}

		public Texture2D LbGrayDragon()
		{
			string filename = "DragonGray";
			
			return GetCommonLabelTexture(filename);
		}

		private Texture2D GetCommonButtonTexture(string filename, int? finalScaleFactor = null)
		{
			return GetTexture("Common/Buttons", filename, finalScaleFactor);
		}

		private Texture2D GetCommonLabelTexture(string filename, int? finalScaleFactor = null)
		{
			return GetTexture("Common/Labels", filename, finalScaleFactor);
		}

		private Texture2D GetCommonTexture(string filename, int? finalScaleFactor = null)
		{
			return GetTexture("Common", filename, finalScaleFactor);
		}

		/// <summary>
		/// Shares the filename "Logo" with ImgLogo but reads from Congratulations/Labels, so the
		/// two return different assets.
		/// </summary>
		public Texture2D LbLogo()
		{
			string filename = "Logo";
			
			return GetCongratulationsLabelTexture(filename);
		}

		private Texture2D GetCongratulationsLabelTexture(string filename, int? finalScaleFactor = null)
		{
			return GetTexture("Congratulations/Labels", filename, finalScaleFactor);
		}

		public Texture2D ImgNextArrow()
		{
			string filename = "NextArrow";
			
			return GetGameClearImageTexture(filename);
		}

		private Texture2D GetGameClearImageTexture(string filename, int? finalScaleFactor = null)
		{
			return GetTexture("GameClear/Images", filename, finalScaleFactor);
		}

		public Texture2D BtPlayAgain(bool high = false, int? overridenScaleFactor = null)
		{
			string filename = high ? "PlayAgainHighlighted" : "PlayAgain";
			
			return GetGameOverButtonTexture(filename, overridenScaleFactor);
		}

		private Texture2D GetGameOverButtonTexture(string filename, int? finalScaleFactor = null)
		{
			return GetTexture("GameOver/Buttons", filename, finalScaleFactor);
		}

		public Texture2D BtGamePlayBack(bool high = false, int? overridenScaleFactor = null)
		{
			string filename = high ? "GamePlayBackHighlighted" : "GamePlayBack";
			
			return GetGamePlayButtonTexture(filename, overridenScaleFactor);
		}

		public Texture2D BtShuffle(bool high = false, int? overridenScaleFactor = null)
		{
			string filename = high ? "ShuffleHighlighted" : "Shuffle";
			
			return GetGamePlayButtonTexture(filename, overridenScaleFactor);
		}

		public Texture2D BtHint(bool high = false, int? overridenScaleFactor = null)
		{
			string filename = high ? "HintHighlighted" : "Hint";
			
			return GetGamePlayButtonTexture(filename, overridenScaleFactor);
		}

		public Texture2D BtUndo(bool high = false, int? overridenScaleFactor = null)
		{
			string filename = high ? "UndoHighlighted" : "Undo";
			
			return GetGamePlayButtonTexture(filename, overridenScaleFactor);
		}

		public Texture2D LbMatches()
		{
			string filename = "Matches";
			
			return GetGamePlayLabelTexture(filename);
		}

		public Texture2D ImgProgressBar()
		{
			string filename = "ProgressBar";
			
			return GetGamePlayImageTexture(filename);
		}

		public Texture2D ImgProgressBarForeground()
		{
			string filename = "ProgressBarForeground";
			
			return GetGamePlayImageTexture(filename);
		}

		public Texture2D ImgProgressBarBackground()
		{
			string filename = "ProgressBarBackground";
			
			return GetGamePlayImageTexture(filename);
		}

		/// <summary>
		/// The arrow that MahjongSocialProgressView draws next to each player.
		/// </summary>
		public Texture2D ImgProgressBarRedArrow()
		{
			string filename = "ProgressBarRedArrow";
			
			return GetGamePlayImageTexture(filename);
		}

		private Texture2D GetGamePlayButtonTexture(string filename, int? finalScaleFactor = null)
		{
			return GetTexture("Gameplay/Buttons", filename, finalScaleFactor);
		}

		private Texture2D GetGamePlayLabelTexture(string filename, int? finalScaleFactor = null)
		{
			return GetTexture("Gameplay/Labels", filename, finalScaleFactor);
		}

		private Texture2D GetGamePlayImageTexture(string filename, int? finalScaleFactor = null)
		{
			return GetTexture("Gameplay/Images", filename, finalScaleFactor);
		}

		public Texture2D ImgLogo()
		{
			string filename = "Logo";
			
			return GetMainMenuImageTexture(filename);
		}

		public Texture2D ImgBamboo()
		{
			string filename = "Bamboo";
			
			return GetMainMenuImageTexture(filename);
		}

		private Texture2D GetMainMenuImageTexture(string filename, int? finalScaleFactor = null)
		{
			return GetTexture("MainMenu/Images", filename, finalScaleFactor);
		}

		/// <summary>
		/// Loaded straight from the Common folder, not Common/Buttons, so it is a different asset
		/// from BtFacebookLarge.
		/// </summary>
		public Texture2D BtFacebook(bool high = false, int? overridenScaleFactor = null)
		{
			string filename = high ? "BtFacebookHigh" : "BtFacebook";
			
			return GetCommonTexture(filename, overridenScaleFactor);
		}

		public Texture2D BtFacebookSmall(bool high = false, int? overridenScaleFactor = null)
		{
			string filename = high ? "BtFacebookSmallHigh" : "BtFacebookSmall";
			
			return GetCommonTexture(filename, overridenScaleFactor);
		}

		public Texture2D BtClose(bool high = false, int? overridenScaleFactor = null)
		{
			string filename = high ? "BtCloseHigh" : "BtClose";
			
			return GetCommonTexture(filename, overridenScaleFactor);
		}

		public Texture2D Spinner(int? overridenScaleFactor = null)
		{
			string filename = "Spinner";
			
			return GetCommonTexture(filename, overridenScaleFactor);
		}

		public Texture2D ModalBackground(int? overridenScaleFactor = null)
		{
			string filename = "ModalBackground";
			
			return GetCommonTexture(filename, overridenScaleFactor);
		}

		public Texture2D LeaderboardBackground(int? overridenScaleFactor = null)
		{
			string filename = "LeaderboardBackground";
			
			return GetCommonTexture(filename, overridenScaleFactor);
		}

		/// <summary>
		/// Used as the fallback picture for entries that have none.
		/// </summary>
		public Texture2D ProfilePlaceholder(int? overridenScaleFactor = null)
		{
			string filename = "ProfilePlaceholder";
			
			return GetCommonTexture(filename, overridenScaleFactor);
		}

		/// <summary>
		/// Trace: with BaseScaleFactor 2, BtHint(true) loads
		/// "Textures/2x/Gameplay/Buttons/HintHighlighted".
		/// </summary>
		private Texture2D GetTexture(string folder, string filename, int? finalScaleFactor = null)
		{
			// An explicit override is used as given, even one MakeSuffix does not recognise; only
			// null falls back to BaseScaleFactor.
			finalScaleFactor = finalScaleFactor.HasValue ? finalScaleFactor.Value : BaseScaleFactor;
			
			string scaleSuffix = MakeSuffix(finalScaleFactor.Value);
			
			string path = string.Format("Textures/{0}/{1}/{2}",
			                            scaleSuffix,
			                            folder,
			                            filename);
			
			return Resources.Load<Texture2D>(path);
		}

		/// <summary>
		/// Public and static so GameSpriteProvider uses the same folder names; 4 gives "4x", 2
		/// gives "2x", and anything else, such as 3, 0 or a negative value, gives "1x".
		/// </summary>
		public static string MakeSuffix(int scaleFactor)
		{
			switch (scaleFactor)
			{
			case 4:
				return "4x";
				
			case 2:
				return "2x";
				
			default:
				return "1x";
			}
		}
	}
}
