/*
 * Drives the main menu through the host in two ways. StartFrameByFrame loads the first scene in
 * build order and lets a test step frames to watch the buttons slide in and the login reminder
 * appear. The other tests use HostGame.StartFresh and close the first-run reminder with
 * StartClosingReminder before pressing anything. Button rects come from the drawn GUI list
 * Engine.Gui, and modals, button rows, labels and outgoing calls come from the screen text
 * HostGame returns. Each test ends by checking Engine.Recorded for exceptions.
 */
using System;
using System.IO;
using System.Linq;
using Host;
using QuaneLio.Common.Advertising.API;
using QuaneLio.Games.CasualMahjong.Context;
using QuaneLio.MahjongBase.Context;
using QuaneLio.MahjongBase.Windows.ModalWindows;
using UnityEngine;
using UnityStandIn;
using Xunit;

namespace Tests
{
	/// <summary>Issue 7: the main menu and its settings window from the start (J1, J15, J18, J20, J23, J27).</summary>
	public class MainMenuJobTests
	{
		/// <summary>
		/// The reminder's body text as drawn. The reminder test looks for it among the GUI items on
		/// the first start and expects it to be absent on the next.
		/// </summary>
		const string ReminderText = "Log in with Facebook to play with your friends and compare your scores.";

		static void NoException()
		{
			// An exception thrown during frames shows up as an "exception" record, so this check
			// fails the test for any error recorded since the last engine reset.
			Assert.DoesNotContain(Engine.Recorded, r => r.Kind == "exception");
		}

		static MahjongContextBase Context()
		{
			// Looks the context up by its base type. Unity returns null when no such object exists
			// yet.
			return UnityEngine.Object.FindObjectOfType<MahjongContextBase>();
		}

		/// <summary>HostGame.Start's steps without its first second, so the first frames can be watched.</summary>
		static void StartFrameByFrame(Action prefs)
		{
			// Statics, engine and service doubles are cleared first, so nothing from an earlier
			// test leaks into the frames that are watched.
			FreshRun.ClearStatics();
			Engine.Reset();
			FacebookStandIn.Reset();
			AdMobStandIn.Reset();
			// The prefs action runs after the resets, so its values are not wiped, and before any
			// scene loads, so the menu sees them from its first frame.
			prefs();
			Scenes.Register();
			Engine.LoadScene(Scenes.BuildOrder[0]);
		}

		static Rect Button(string textOrStyle)
		{
			// Matches by visible text or by style name, because icon buttons have no text. Single
			// fails if no button matches or if two do.
			GuiItem button = Engine.Gui.Single(item => item.Kind == "button" && (item.Text == textOrStyle || item.Style == textOrStyle));
			return button.ScreenRect;
		}

		static string MenuButtons()
		{
			// Writes each button name followed by its rect, e.g. "Play(x:…)", for the failure
			// messages below.
			return string.Join(" ", new[] { "Games", "Play", "Log In", "SettingsButton", "LeaderboardButton" }.Select(name => name + Button(name)));
		}

		static HostGame StartClosingReminder(HostSettings settings)
		{
			// On a first run the reminder opens as a close-button modal. Pressing its close style
			// clears it so that the menu itself takes the later presses.
			var host = new HostGame();
			Assert.Contains("modal: CloseButtonModalWindowDrawer", host.StartFresh(settings));
			Assert.Contains("modal: none", host.Run("press BtCloseStyle"));
			return host;
		}

		[Fact]
		public void Start_ButtonsSlideInToTheirFinalRects_ThenTheRaysShowAndPunch_ContextBuiltOnce()
		{
			// A returning player (reminder shown before): the menu's own Log In button stays on screen.
			StartFrameByFrame(() => PlayerPrefs.SetString("FB.LoginReminderShown", string.Empty));
			// Found before any frame runs. Its renderer stays off until the background tween ends.
			GameObject rays = GameObject.Find("Rays");
			float w = UnityEngine.Screen.width, h = UnityEngine.Screen.height;

			// One frame gives the GUI its starting rects. Their widths and heights are kept for
			// the final-rect checks below.
			Engine.Frame();
			Rect games = Button("Games"), play = Button("Play"), logIn = Button("Log In");
			Rect settings = Button("SettingsButton"), leaderboard = Button("LeaderboardButton");
			Assert.True(games.x > w && play.x > w && logIn.x > w, "off-screen right at first: " + MenuButtons());
			Assert.True(settings.x < 0f, "settings starts past the left edge: " + MenuButtons());
			Assert.False(rays.renderer.enabled);

			// At 0.4 s Play has moved left but is still short of its final x, which is 82.5% of
			// the width minus half its own width.
			Engine.Run(0.4f);
			Assert.True(Button("Play").x < play.x && Button("Play").x > w * 0.825f - play.width / 2f, "Play on its way: " + MenuButtons());
			Assert.False(rays.renderer.enabled);

			// After 1.3 s in all, every button is at rest. On a 480-wide screen Play's centre is
			// at 396. Games sits 10 px in from the top right, and settings 10 px from the bottom
			// left with the leaderboard 5 px to its right.
			Engine.Run(0.9f);
			Assert.Equal(new Rect(w - 10f - games.width, 10f, games.width, games.height), Button("Games"));
			Assert.Equal(new Rect(w * 0.825f - play.width / 2f, h * 0.5f - play.height / 2f, play.width, play.height), Button("Play"));
			Assert.Equal(new Rect(w * 0.825f - logIn.width / 2f, h * 0.75f - logIn.height / 2f, logIn.width, logIn.height), Button("Log In"));
			Assert.Equal(new Rect(10f, h - 10f - settings.height, settings.width, settings.height), Button("SettingsButton"));
			Assert.Equal(new Rect(10f + settings.width + 5f, h - 10f - settings.height, leaderboard.width, leaderboard.height), Button("LeaderboardButton"));
			// The background tween is done: the rays show and punch-rotate (the punch runs on the Rays object).
			Assert.True(rays.renderer.enabled);
			Assert.NotNull(rays.GetComponent<iTween>());

			// The context is captured before leaving the menu. After going to Campaigns and back,
			// exactly one context exists and it is this object, so reloading MainMenu builds no
			// second one.
			CasualMahjongContext context = UnityEngine.Object.FindObjectOfType<CasualMahjongContext>();
			// This host drives the scene that is already loaded; it does not start a new run.
			var host = new HostGame();
			host.Run("press Play");
			Assert.Equal("Campaigns", Engine.LoadedScene);
			host.Run("press MainMenuButton");
			Assert.Equal("MainMenu", Engine.LoadedScene);
			Assert.Same(context, Assert.Single((CasualMahjongContext[])UnityEngine.Object.FindObjectsOfType(typeof(CasualMahjongContext))));
			NoException();
		}

		[Fact]
		public void Games_OpensTheDeveloperPage_AndLogsTheEvent()
		{
			HostGame host = StartClosingReminder(new HostSettings());

			string screen = host.Run("press Games");

			// The press opens a store search link and logs an analytics event, and the scene stays
			// MainMenu.
			Assert.Contains("  url: market://search?q=pub:Brametor+Games\n", screen);
			Assert.Contains("  flurry: event MoreGamesButtonClicked\n", screen);
			Assert.Equal("MainMenu", Engine.LoadedScene);
			NoException();
		}

		[Fact]
		public void Settings_ShowsItsRows_ContactMails_KeepsTapsFromTheMenu_ClosesByButtonAndBack()
		{
			HostGame host = StartClosingReminder(new HostSettings());

			string screen = host.Run("press SettingsButton");
			Assert.Contains("modal: CloseButtonModalWindowDrawer", screen);
			// The button row and labels of the settings window, in drawing order. The last label
			// joins the game name and its version.
			Assert.Contains("[Log In] [Share] [Contact] [BtCloseStyle]\n", screen);
			Assert.Contains("labels: \"Settings\" \"Facebook\" \"Casual Mahjong - 1.5.6\"\n", screen);

			screen = host.Run("press Contact");
			// The contact mail's subject is the URL-encoded game name and version.
			Assert.Contains("  url: mailto:helpdesk@support.example?subject=Contact%20-%20Casual%20Mahjong%20%281.5.6%29\n", screen);

			// The menu's buttons lie under the window: it takes the clicks.
			Assert.StartsWith("(Play is under the modal window", host.Run("press Play"));
			// Games is covered too: no link is opened.
			Assert.DoesNotContain("url:", host.Run("press Games"));
			Assert.Equal("MainMenu", Engine.LoadedScene);

			// The window closes by its close button and, once opened again, by back. Back on a
			// modal only closes it and does not quit.
			Assert.Contains("modal: none", host.Run("press BtCloseStyle"));
			host.Run("press SettingsButton");
			Assert.Contains("modal: none", host.Run("back"));
			Assert.False(Engine.QuitRequested);
			NoException();
		}

		[Fact]
		public void Settings_LoggedIn_ShowsTheFirstName_AndLogOutTurnsBackToLogIn()
		{
			var host = new HostGame();
			// Starts with a Facebook user in the host settings, so Log In succeeds and shows the
			// success modal, which OK then closes.
			host.StartFresh(new HostSettings { FacebookUser = "Alice" });
			Assert.Contains("modal: FacebookLoginSuccessWindowDrawer", host.Run("press Log In"));
			host.Run("press OK");

			string screen = host.Run("press SettingsButton");
			Assert.Contains("[Log Out] [Share] [Contact] [BtCloseStyle]\n", screen);
			// Once logged in, the user's first name appears in parentheses after "Facebook".
			Assert.Contains("labels: \"Settings\" \"Facebook (Alice)\" \"Casual Mahjong - 1.5.6\"\n", screen);

			// Log Out reaches the SDK, and the open window redraws at once with Log In and the
			// plain label.
			screen = host.Run("press Log Out");
			Assert.Contains("  facebook: Logout ", screen);
			Assert.Contains("[Log In] [Share] [Contact] [BtCloseStyle]\n", screen);
			Assert.Contains("labels: \"Settings\" \"Facebook\" \"Casual Mahjong - 1.5.6\"\n", screen);
			NoException();
		}

		[Fact]
		public void Back_OnTheMainMenu_QuitsTheProgram()
		{
			HostGame host = StartClosingReminder(new HostSettings());

			// Back with no modal open asks the engine to quit, and the host ends its run.
			string screen = host.Run("back");

			Assert.Contains("  quit: \n", screen);
			Assert.True(Engine.QuitRequested);
			Assert.True(host.Finished);
			NoException();
		}

		[Fact]
		public void EasterEgg_FifthPressOfTheHotspot_PunchesTheRays_LiftsTheAdBlock_OpensEveryCampaignAndLevel()
		{
			HostGame host = StartClosingReminder(new HostSettings());
			// Two seconds let the entry animation finish, so the hotspot is at its final rect: the
			// only textless button in the default style, within 20 px of the left edge and centred
			// vertically.
			host.Run("wait 2");
			GameObject rays = GameObject.Find("Rays");
			Rect hotspot = Engine.Gui.Single(item => item.Kind == "button" && string.IsNullOrEmpty(item.Text) && item.Style == "button").ScreenRect;
			Assert.True(hotspot.x < 20f && hotspot.y + hotspot.height / 2f == UnityEngine.Screen.height / 2f, "middle left: " + hotspot);

			// An ad click blocks ads for an hour; the easter egg lifts that.
			IAdsDisplayManager ads = Context().AdsDisplayManager;
			// A click time of now puts ads in their blocked hour, so they start off.
			ads.LatestAdClick = DateTime.Now.Ticks;
			Assert.False(ads.ShouldDisplayAds);

			// Presses one to four change nothing: the flag, the rays' punch and the lifted ad
			// block all wait for the fifth press.
			for (int press = 1; press <= 4; press++)
			{
				host.Run("press button");
			}
			Assert.False(EasterEggManager.EasterEggEnabled);
			Assert.Null(rays.GetComponent<iTween>());
			Assert.False(ads.ShouldDisplayAds);

			host.Run("press button");
			Assert.True(EasterEggManager.EasterEggEnabled);
			Assert.NotNull(rays.GetComponent<iTween>());
			Assert.True(ads.ShouldDisplayAds);

			// With the egg on, every campaign and every level of the last campaign is listed
			// without the disabled mark.
			Assert.Contains("buttons: [MainMenuButton] [Easy] [Traditional] [White] [Yellow] [Orange] [Magenta]\n", host.Run("press Play"));
			Assert.Contains("buttons: [BackButton] [1] [2] [3] [4] [5] [6]\n", host.Run("press Magenta"));
			NoException();
		}

		[Fact]
		public void LoginReminder_ComesOnce_0_6sAfterTheMenu_AndNotOnTheNextStartOnceClosed()
		{
			// A unique temporary prefs file, deleted in finally, lets the second start read what
			// the first one saved.
			string prefs = Path.Combine(Path.GetTempPath(), "MainMenuJobTests-" + Guid.NewGuid().ToString("N") + ".prefs");
			try
			{
				StartFrameByFrame(() => Engine.PrefsFile = prefs);
				// No modal after 18 frames, and the reminder is up after 20.
				Engine.Frames(18);
				Assert.Null(Context().ModalWindowManager.CurrentModalWindow);
				Engine.Frames(2);
				Assert.IsType<CloseButtonModalWindowDrawer>(Context().ModalWindowManager.CurrentModalWindow);
				Assert.Contains(Engine.Gui, item => item.Text == ReminderText);

				var host = new HostGame();
				// Closing the reminder records it as shown in the prefs file. The next start on
				// that file shows no modal even after two seconds, and the menu keeps its own Log
				// In button.
				Assert.Contains("modal: none", host.Run("press BtCloseStyle"));

				string screen = host.StartFresh(new HostSettings { PrefsFile = prefs });
				Assert.Contains("modal: none", screen);
				screen = host.Run("wait 2");
				Assert.Contains("modal: none", screen);
				Assert.Contains("[Log In]", screen);
				Assert.DoesNotContain(ReminderText, screen);
				NoException();
			}
			finally
			{
				File.Delete(prefs);
			}
		}
	}
}
