/*
 * Drives the whole game through HostGame, from the main menu through the Campaigns and Campaign
 * scenes and into GamePlay. Each check compares the text dump a host command returns with the
 * expected buttons, labels and images. Progress comes from a temporary prefs file whose Strings
 * hold the shipped campaigns document, edited per test, and StartFresh loads it, so every test
 * starts from a known state. Scene names, sounds and exceptions are read from Engine's recorded
 * state, and the current campaign and level from the live CampaignManager. Each prefs file is
 * tracked so Dispose can delete it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Host;
using QuaneLio.Common.Campaigns;
using QuaneLio.MahjongBase.Context;
using UnityStandIn;
using Xunit;

namespace Tests
{
	/// <summary>Issue 8: choosing a campaign and a level, from MainMenu through Campaigns and Campaign into GamePlay.</summary>
	public class CampaignJobTests : IDisposable
	{
		/// <summary>
		/// Paths of the prefs files this instance created. xUnit builds a new instance for each
		/// test and disposes it afterwards, so each test deletes only its own files.
		/// </summary>
		readonly List<string> files = new List<string>();
		readonly HostGame host = new HostGame();

		public void Dispose()
		{
			foreach (string file in files)
			{
				File.Delete(file);
			}
		}

		// ---- setting up progress: the PlayerPrefs "Campaigns" document in a prefs file ----

		/// <summary>A prefs file holding the shipped campaigns document as edited.</summary>
		string Prefs(Action<JsonArray> edit)
		{
			// Strings.Campaigns carries the edited document and Ints stays empty, so no integer
			// prefs are set.
			var prefs = new JsonObject
			{
				["Strings"] = new JsonObject { ["Campaigns"] = ShippedCampaigns.Edited(edit) },
				["Ints"] = new JsonObject(),
			};
			// GetTempFileName creates an empty file. It is overwritten with the JSON and recorded
			// for deletion.
			string path = Path.GetTempFileName();
			files.Add(path);
			File.WriteAllText(path, prefs.ToJsonString());
			return path;
		}

		/// <summary>
		/// Both fields are always written. A null bestTime is stored as an explicit JSON null,
		/// which replaces any time the shipped document had.
		/// </summary>
		static void SetLevel(JsonArray campaigns, int campaign, int level, bool unlocked, double? bestTime = null)
		{
			JsonNode node = campaigns[campaign]["levels"][level];
			node["unlocked"] = unlocked;
			node["bestTime"] = bestTime;
		}

		static void UnlockAll(JsonArray campaigns, int campaign)
		{
			// Six levels per campaign, the count each shipped campaign has.
			for (int level = 0; level < 6; level++)
			{
				SetLevel(campaigns, campaign, level, true);
			}
		}

		/// <summary>Easy: every level unlocked, best times 239.9, 240, 360, 479, 480 s and none; Traditional: levels 1-3 unlocked.</summary>
		string Progress()
		{
			return Prefs(campaigns =>
			{
				// One entry per Easy level. The times sit on each side of the dragon thresholds,
				// so every count from three down to zero occurs.
				double?[] times = { 239.9, 240, 360, 479, 480, null };
				for (int level = 0; level < 6; level++)
				{
					SetLevel(campaigns, 0, level, true, times[level]);
				}
				// Traditional level 1 is cleared in 61.5 s and levels 2 and 3 are only unlocked.
				// The rest stay as shipped, which is locked.
				SetLevel(campaigns, 1, 0, true, 61.5);
				SetLevel(campaigns, 1, 1, true);
				SetLevel(campaigns, 1, 2, true);
			});
		}

		string ToCampaigns(string prefs, int width = 480, int height = 320)
		{
			// StartFresh restarts the game with this prefs file and screen size. Tests at 800x480
			// expect the gold-dragon menus, while the default 480x320 expects plain text buttons.
			host.StartFresh(new HostSettings { PrefsFile = prefs, Width = width, Height = height });
			// Dismisses what is open at start with its close button before Play is pressed. The
			// string returned by Play is the Campaigns screen dump.
			host.Run("press BtCloseStyle");
			return host.Run("press Play");
		}

		static CampaignManager Campaigns
		{
			// Reads the CampaignManager from whatever MahjongContextBase is alive in the current
			// scene.
			get { return UnityEngine.Object.FindObjectOfType<MahjongContextBase>().GameManager.CampaignManager; }
		}

		static int Sounds(string name)
		{
			// Counts all recorded sound entries with this name. Tests compare a count taken before
			// an action with one taken after it.
			return Engine.Recorded.Count(r => r.Kind == "sound" && r.Detail == name);
		}

		static void NoException()
		{
			Assert.DoesNotContain(Engine.Recorded, r => r.Kind == "exception");
		}

		/// <summary>A tap at the centre of the button drawn under (or as) the GUI item whose text is given.</summary>
		string TapButtonAt(Func<GuiItem, bool> item)
		{
			// Finds the first GUI item the predicate accepts and taps the centre of its screen
			// rectangle. Unlike "press", which refuses disabled buttons, a tap also reaches a
			// locked level's button.
			UnityEngine.Rect place = Engine.Gui.First(item).ScreenRect;
			// InvariantCulture keeps the decimal separator a dot whatever the machine's culture,
			// so the host can parse the coordinates.
			return host.Run(string.Format(System.Globalization.CultureInfo.InvariantCulture, "tap {0} {1}", place.x + place.width / 2f, place.y + place.height / 2f));
		}

		// ---- the jobs ----

		[Fact]
		public void Play_OpensCampaigns_SixButtons_OnlyEasyEnabledOnAFirstRun()
		{
			string screen = ToCampaigns(null);

			Assert.Equal("Campaigns", Engine.LoadedScene);
			// On a first run there is no prefs file, and the shipped document unlocks only Easy's
			// first level, so only Easy is enabled.
			Assert.Contains("buttons: [MainMenuButton] [Easy] [Traditional (disabled)] [White (disabled)] [Yellow (disabled)] [Orange (disabled)] [Magenta (disabled)]\n", screen);
			Assert.Contains("labels: \"Campaigns\"", screen);
			// The host refuses a press on a disabled button with this message, and the scene does
			// not change.
			Assert.Contains("? no enabled button: Traditional", host.Run("press Traditional"));
			Assert.Equal("Campaigns", Engine.LoadedScene);
			NoException();
		}

		[Fact]
		public void Campaigns_EachNextCampaign_EnabledOnlyWhenTheOneBeforeIsFullyUnlocked()
		{
			// Easy fully unlocked without a single clear; Traditional all but its last level.
			string prefs = Prefs(campaigns =>
			{
				UnlockAll(campaigns, 0);
				// Clears do not count here: White stays disabled because only unlocking all six of
				// Traditional's levels would enable it.
				for (int level = 0; level < 5; level++)
				{
					SetLevel(campaigns, 1, level, true, 100);
				}
			});

			string screen = ToCampaigns(prefs);

			Assert.Contains("[Easy] [Traditional] [White (disabled)] [Yellow (disabled)]", screen);
			NoException();
		}

		[Fact]
		public void GoldDragonMenus_At800x480_EachCampaignShowsEarnedOfAvailableDragons()
		{
			string screen = ToCampaigns(Progress(), 800, 480);

			// 239.9 s: 3, 240: 2, 360: 1, 479: 1, 480: 0, none: 0 -> 7 of 18; Traditional's 61.5 s: 3.
			Assert.Contains("labels: \"Campaigns\" \"Easy\" \"7/18\" \"Traditional\" \"3/18\" \"White\" \"0/18\" \"Yellow\" \"0/18\" \"Orange\" \"0/18\" \"Magenta\" \"0/18\"\n", screen);
			// At this size each campaign is a BtCampaignStyle button, with its name and dragon
			// count drawn as labels. Easy and Traditional are enabled, as in the text-button case.
			Assert.Contains("[MainMenuButton] [BtCampaignStyle] [BtCampaignStyle] [BtCampaignStyle (disabled)] [BtCampaignStyle (disabled)]", screen);
			NoException();
		}

		[Fact]
		public void PressingACampaign_SetsItCurrent_AndShowsItsLevelsWithBestTimes()
		{
			ToCampaigns(Progress());

			string screen = host.Run("press Traditional");

			Assert.Equal("Campaign", Engine.LoadedScene);
			Assert.Equal("Traditional", Campaigns.CurrentCampaign.Name);
			// Level 1 shows its best time, with 61.5 s appearing as 01:02. An unlocked level
			// without a time shows only its number, and locked levels are disabled.
			Assert.Contains("buttons: [BackButton] [1 / 01:02] [2] [3] [4 (disabled)] [5 (disabled)] [6 (disabled)]\n", screen);
			Assert.Contains("labels: \"Traditional\"\n", screen);
			NoException();
		}

		[Fact]
		public void GoldDragonCampaign_EachLevelShowsThreeDragons_GoldAsEarnedByItsBestTime()
		{
			ToCampaigns(Progress(), 800, 480);

			string screen = host.Run("press Easy");

			Assert.Equal("Easy", Campaigns.CurrentCampaign.Name);
			Assert.Contains("labels: \"Easy\" \"1\" \"2\" \"3\" \"4\" \"5\" \"6\"\n", screen);
			// Three images per level, in level order. The expected images imply three gold dragons
			// under 240 s, two under 360 s and one under 480 s.
			Assert.Contains("images: " + string.Join(" ", new[]
			{
				"Dragon", "Dragon", "Dragon",               // 239.9 s
				"Dragon", "Dragon", "DragonGray",           // 240 s
				"Dragon", "DragonGray", "DragonGray",       // 360 s
				"Dragon", "DragonGray", "DragonGray",       // 479 s
				"DragonGray", "DragonGray", "DragonGray",   // 480 s
				"DragonGray", "DragonGray", "DragonGray",   // none
			}) + "\n", screen);
			NoException();
		}

		[Fact]
		public void EnabledLevel_OpensGamePlayWithItsLayout_LockedLevelDoesNothing()
		{
			ToCampaigns(Progress());
			host.Run("press Traditional");
			// Counted before the tap, so the check below proves that tapping the locked level
			// played no menu sound.
			int selected = Sounds("MenuSelected");

			// Level 4 is locked. The predicate must match the button's exact text, which ends in a
			// newline.
			TapButtonAt(item => item.Kind == "button" && item.Text == "4\n");

			Assert.Equal("Campaign", Engine.LoadedScene);
			Assert.Null(Campaigns.CurrentCampaign.CurrentLevel);
			Assert.Equal(selected, Sounds("MenuSelected"));

			string screen = host.Run("press 3");

			Assert.Equal("GamePlay", Engine.LoadedScene);
			// Level 3 is index 2. For Traditional it uses the Turtle layout file and deals 144
			// tiles.
			Assert.Same(Campaigns.CurrentCampaign.Levels[2], Campaigns.CurrentCampaign.CurrentLevel);
			Assert.Equal("Turtle", UnityEngine.Object.FindObjectOfType<MahjongContextBase>().GameLayoutManager.CurrentLayoutFilename);
			Assert.Contains("tiles: 144 ", screen);
			NoException();
		}

		[Fact]
		public void GoldDragonCampaign_LockedLevelDoesNothing()
		{
			ToCampaigns(Progress(), 800, 480);
			host.Run("press Traditional");

			// In the dragon layout the level number is a label drawn over its button, so tapping
			// the label's rectangle hits the button.
			TapButtonAt(item => item.Kind == "label" && item.Text == "4");

			Assert.Equal("Campaign", Engine.LoadedScene);
			Assert.Null(Campaigns.CurrentCampaign.CurrentLevel);

			host.Run("press 2");

			Assert.Equal("GamePlay", Engine.LoadedScene);
			// Traditional level 2 uses the Fortress layout.
			Assert.Equal("Fortress", UnityEngine.Object.FindObjectOfType<MahjongContextBase>().GameLayoutManager.CurrentLayoutFilename);
			NoException();
		}

		[Fact]
		public void Back_OnCampaignReturnsToCampaigns_OnCampaignsToMainMenu()
		{
			ToCampaigns(null);
			host.Run("press Easy");

			// "back" is the device back key. It returns from Campaign to Campaigns, then from
			// Campaigns to MainMenu, and it must not request a quit.
			host.Run("back");
			Assert.Equal("Campaigns", Engine.LoadedScene);
			host.Run("back");
			Assert.Equal("MainMenu", Engine.LoadedScene);
			Assert.False(Engine.QuitRequested);

			// The on-screen buttons go the same way, with the menu sound.
			host.Run("press Play");
			host.Run("press Easy");
			int selected = Sounds("MenuSelected");
			host.Run("press BackButton");
			Assert.Equal("Campaigns", Engine.LoadedScene);
			host.Run("press MainMenuButton");
			Assert.Equal("MainMenu", Engine.LoadedScene);
			// The baseline is taken after "press Easy", so exactly two MenuSelected sounds follow:
			// one for BackButton and one for MainMenuButton.
			Assert.Equal(selected + 2, Sounds("MenuSelected"));
			NoException();
		}
	}
}
