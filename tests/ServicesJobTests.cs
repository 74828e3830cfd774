using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Host;
using QuaneLio.Common.Utils;
using QuaneLio.Games.CasualMahjong.Context;
using UnityEngine;
using UnityStandIn;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The services around the game, from the start through the host's scenes: rating prompt, timed level unlock with
	/// its notifications, ads, analytics and the strings file (issue 12).
	/// </summary>
	public class ServicesJobTests
	{
		/// <summary>
		/// Prefs keys of the rating prompt and the level unlocker. Tests write them directly to
		/// stand for played games or days gone by.
		/// </summary>
		const string GamesCompletedKey = "com.lorvovan.common.rating.GamesCompleted";
		const string RemindDateKey = "com.lorvovan.common.rating.RemindDate";
		const string UnlockDateKey = "com.lorvovan.mahjongbase.unlocker.LevelUnlockScheduledDate";
		const string UnlockMessage = "A new level has been unlocked. Come and play!";

		/// <summary>
		/// xUnit builds a new instance for each test, so every test drives its own host and starts
		/// with a mark of zero.
		/// </summary>
		readonly HostGame host = new HostGame();
		/// <summary>
		/// Count of records already in Engine.Recorded when Mark was last called; Since skips that
		/// many.
		/// </summary>
		int mark;

		/// <summary>Starts at MainMenu and closes the first run's Facebook reminder.</summary>
		string Menu(HostSettings settings = null)
		{
			host.StartFresh(settings ?? new HostSettings());
			return Run("press BtCloseStyle");
		}

		/// <summary>Runs the commands; returns the last screen. Mark() starts a new window of recordings.</summary>
		string Run(params string[] commands)
		{
			string screen = null;
			foreach (string command in commands)
			{
				screen = host.Run(command);
				// Checked after every command, not only the last: the first line of a screen must
				// not contain "? ".
				Assert.DoesNotContain("? ", screen.Split('\n')[0]);
			}
			return screen;
		}

		void Mark() { mark = Engine.Recorded.Count; }

		List<string> Since(string kind)
		{
			// Only records added since Mark are searched. With a mark of 40 and 45 records in all,
			// the last five are filtered by kind and their details returned in order.
			return Engine.Recorded.Skip(mark).Where(r => r.Kind == kind).Select(r => r.Detail).ToList();
		}

		/// <summary>
		/// Looked up on each use, because a fresh start can build a new context.
		/// </summary>
		static CasualMahjongContext Context { get { return UnityEngine.Object.FindObjectOfType<CasualMahjongContext>(); } }

		static void AssertNoException()
		{
			Assert.DoesNotContain(Engine.Recorded, r => r.Kind == "exception");
		}

		/// <summary>
		/// The match kind of a tile. Types 34 to 37 all count as 34, and 38 and above as 38, so any
		/// two tiles within either group pair up, e.g. 35 with 37 or 38 with 41. Below 34 a tile
		/// pairs only with its own type.
		/// </summary>
		static int Kind(tile t) { return t.type >= 34 && t.type <= 37 ? 34 : t.type >= 38 ? 38 : t.type; }

		/// <summary>Taps free pairs (the first found, or one picked by random) until the board's scene is left.</summary>
		string Play(System.Random random = null)
		{
			// Stops when the scene changes, on a clear or a loss, or after 200 moves, whichever
			// comes first.
			for (int moves = 0; moves < 200 && Engine.LoadedScene == "GamePlay"; moves++)
			{
				// Null entries are tiles already removed from the board.
				List<tile> free = host.Tiles.Where(t => t != null && t.free).ToList();
				// Builds every ordered pair of two different free tiles of one kind, so each pair
				// appears twice. Without a random source the first pair is taken, so the moves
				// repeat from run to run.
				var pairs = free.SelectMany(a => free.Where(b => b != a && Kind(b) == Kind(a)).Select(b => new[] { a, b })).ToList();
				// Fails at once if the board is still in GamePlay but no free pair exists.
				Assert.NotEmpty(pairs);
				tile[] pair = pairs[random == null ? 0 : random.Next(pairs.Count)];
				// Tiles are tapped by their index in host.Tiles, the same list the pairs were
				// drawn from.
				Run("tile " + host.Tiles.IndexOf(pair[0]));
				Run("tile " + host.Tiles.IndexOf(pair[1]));
			}
			return Engine.LoadedScene;
		}

		[Fact]
		public void Rating_TwoClearedGames_PromptOnTheNextMainMenu_AcceptOpensTheStoreAndNeverAsksAgain()
		{
			Menu();
			// Two cleared games bring the completions count to 2. The prompt then waits for the
			// next arrival at the main menu.
			Run("press Play", "press Easy", "press 1");
			Assert.Equal("GameClear", Play());
			Run("wait 8", "back", "back", "press 1"); // the first back closes the leaderboard's interstitial
			Assert.Equal("GameClear", Play());
			Run("wait 8", "back", "press BackButton");
			// Leaves the game records out of the window, so only the prompt's events are checked.
			Mark();

			string screen = Run("press MainMenuButton");

			Assert.Contains("modal: RatingWindowDrawer", screen);
			Assert.Contains("buttons: [Rate now] [Remind me later] [No, thanks]", screen);
			Assert.Contains("\"Rate this game\" \"If you enjoy playing Casual Mahjong, would you take a moment to rate it?", screen);
			// Only one Facebook event names the rating: the prompt was shown exactly once.
			Assert.Equal(new[] { "AppEvent RatingPromptShown" }, Since("facebook").Where(e => e.Contains("Rating")));
			Assert.Contains("event RatingPromptShown", Since("flurry"));
			Mark();
			screen = Run("press Rate now");
			Assert.Contains("modal: none", screen);
			Assert.Equal(new[] { "market://details?id=com.quanelio.games.casualmahjong" }, Since("url"));
			Assert.Contains("event RatingPromptAcceptButtonClicked", Since("flurry"));
			Assert.Contains("AppEvent RatingPromptAcceptButtonClicked", Since("facebook"));

			// After the prompt is accepted, later returns to the menu show no prompt.
			Run("press Play");
			Assert.Contains("modal: none", Run("press MainMenuButton"));
			AssertNoException();
		}

		[Fact]
		public void Rating_RemindAsksAgainAfterTheWeek_DeclineNeverAgain()
		{
			Menu();
			// Two completions set through the rating counter, as two cleared games leave it (played in the test above).
			PlayerPrefs.SetInt(GamesCompletedKey, 2);
			Run("press Play");
			Assert.Contains("modal: RatingWindowDrawer", Run("press MainMenuButton"));
			Mark();
			Run("press Remind me later");
			Assert.Contains("event RatingPromptRemindButtonClicked", Since("flurry"));

			// Right after "Remind me later" the menu stays clear.
			Run("press Play");
			Assert.Contains("modal: none", Run("press MainMenuButton"));
			// A remind date one week and one minute back is past the week, so the prompt comes
			// back.
			PlayerPrefsHelper.SetLong(RemindDateKey, DateTime.Now.AddDays(-7).AddMinutes(-1).Ticks);
			Run("press Play");
			Assert.Contains("modal: RatingWindowDrawer", Run("press MainMenuButton"));
			Mark();
			Run("press No, thanks");
			Assert.Contains("event RatingPromptDeclineButtonClicked", Since("flurry"));

			// After "No, thanks", even a remind date 30 days back brings no prompt.
			PlayerPrefsHelper.SetLong(RemindDateKey, DateTime.Now.AddDays(-30).Ticks);
			Run("press Play");
			Assert.Contains("modal: none", Run("press MainMenuButton"));
			AssertNoException();
		}

		[Fact]
		public void TimedUnlock_PauseSchedules_AnEarlyResumeCancels_AResumeAfterTheDueTimeUnlocksSavesAndTells()
		{
			string prefs = Path.GetTempFileName();
			// GetTempFileName creates the file. Deleting it keeps a unique path, so the first
			// start finds no saved prefs.
			File.Delete(prefs);
			try
			{
				Menu(new HostSettings { PrefsFile = prefs });
				Mark();
				DateTime now = DateTime.Now;
				// Sending the app to the background schedules the unlock.
				Run("pause");

				// Two days on, moved to 20:00 of that day when it falls outside 10:00-22:00.
				DateTime inTwoDays = now.AddDays(2);
				// Both bounds are strict, so exactly 10:00 or 22:00 counts as outside. A pause at
				// 15:00 is due at 15:00 two days on; a pause at 23:30 is due at 20:00 on that day.
				bool inWindow = inTwoDays.TimeOfDay > TimeSpan.FromHours(10) && inTwoDays.TimeOfDay < TimeSpan.FromHours(22);
				DateTime due = new DateTime(PlayerPrefsHelper.GetLong(UnlockDateKey));
				DateTime expected = inWindow ? inTwoDays : inTwoDays.Date.AddHours(20);
				// One second of slack covers the time between taking now and the pause.
				Assert.InRange((due - expected).TotalSeconds, -1.0, 1.0);
				// The eight reminders (the due time, then every 5 days) reach the Java proxy as one repeating schedule.
				List<string> android = Since("android");
				// Exactly two Java calls: every pending notification is cancelled first, then the
				// new schedule is set.
				Assert.Equal(2, android.Count);
				Assert.EndsWith("cancelAllNotifications()", android[0]);
				string schedule = android[1].Substring(android[1].IndexOf("scheduleNotifications(", StringComparison.Ordinal));
				// "scheduleNotifications(" is 22 characters long. Skipping those and the closing
				// ")" leaves the comma-separated arguments.
				string[] args = schedule.Substring(22, schedule.Length - 23).Split(", ");
				// The first argument is the delay to the due time in milliseconds, within one
				// second of due minus now.
				Assert.InRange(int.Parse(args[0], CultureInfo.InvariantCulture) - (due - now).TotalMilliseconds, -1000.0, 1000.0);
				Assert.Equal(new[] { "432000000", "Casual Mahjong", UnlockMessage }, args.Skip(1));

				Mark();
				// Resuming before the due time only cancels: the key is cleared and level 2 stays
				// disabled.
				string screen = Run("resume");
				Assert.Contains("modal: none", screen);
				Assert.EndsWith("cancelAllNotifications()", Assert.Single(Since("android")));
				Assert.False(PlayerPrefs.HasKey(UnlockDateKey));
				Run("press Play");
				Assert.Contains("[2 (disabled)]", Run("press Easy"));

				Run("pause");
				// A due time one minute in the past makes the next resume unlock the level.
				PlayerPrefsHelper.SetLong(UnlockDateKey, DateTime.Now.AddMinutes(-1).Ticks);
				Mark();
				screen = Run("resume");
				Assert.Contains("modal: OkMessageWindowDrawer", screen);
				Assert.Contains("\"" + UnlockMessage + "\"", screen);
				Assert.Contains("event LevelUnlocked", Since("flurry"));
				Assert.Contains("modal: none", Run("press OK"));

				// Saved: a new run on the same prefs file opens level 2.
				host.StartFresh(new HostSettings { PrefsFile = prefs });
				Run("press Play");
				// Level 2 is now open and level 3 is still disabled: one level per due time.
				Assert.Contains("[1] [2] [3 (disabled)]", Run("press Easy"));
				AssertNoException();
			}
			finally
			{
				File.Delete(prefs);
			}
		}

		[Fact]
		public void Interstitial_OnShuffle_StaysUntilClicked_TheClickStartsTheAdFreeHour_AndAPhoneGetsNoBanner()
		{
			Menu();
			Run("press Play", "press Easy", "press 1");
			var shown = new List<string>();
			// The handlers note the interstitial's show and dismiss events in the order they fire.
			Context.AdvertisingManager.InterstitialAdManager.PresentScreenInterstitial += (s, e) => shown.Add("shown");
			Context.AdvertisingManager.InterstitialAdManager.DismissScreenInterstitial += (s, e) => shown.Add("dismissed");
			Mark();

			// It covers the screen, the game's time held, until the user clicks it.
			Assert.Contains("interstitial ad on screen", Run("press ShuffleButton", "wait 2"));
			// The shuffle button triggers the interstitial: one show call and one show event, with
			// no dismiss yet.
			Assert.Equal(new[] { "ShowInterstitialAd" }, Since("ad").Where(a => a.Contains("Interstitial")));
			Assert.Equal(new[] { "shown" }, shown);
			// The game's time is held by a time scale of 0, which goes back to 1 once the ad is
			// clicked away.
			Assert.Equal(0f, Time.timeScale);

			string screen = Run("adclick");
			Assert.Contains("ad clicked: interstitial", screen);
			Assert.DoesNotContain("interstitial ad on screen", screen);
			Assert.Contains("event AdClicked {AdType=Interstitial, AdNetwork=AdMob}", Since("flurry"));
			Assert.Equal(new[] { "shown", "dismissed" }, shown);
			Assert.Equal(1f, Time.timeScale);

			// Past the 4 minutes' reload, an abandon within the hour shows none.
			Run("back", "press Yes", "wait 250", "press 1");
			// The abandon, the 250 s wait and the restart above pass the 4-minute reload. Mark
			// comes before a second abandon that still falls inside the ad-free hour.
			Mark();
			Run("back", "press Yes");
			Assert.Equal("Campaign", Engine.LoadedScene);
			Assert.DoesNotContain(Since("ad"), a => a.StartsWith("ShowInterstitialAd", StringComparison.Ordinal));
			// Checked over the whole run: this phone-sized screen never loads a banner.
			Assert.DoesNotContain(Engine.Recorded, r => r.Kind == "ad" && r.Detail.StartsWith("LoadBannerAd", StringComparison.Ordinal));
			AssertNoException();
		}

		[Fact]
		public void Interstitial_OnTheGameClearScreen_ThenOnGameOverOnceReloaded()
		{
			Menu(new HostSettings { Seed = 1 });
			Run("press Play", "press Easy", "press 1");
			Assert.Equal("GameClear", Play());
			Mark();
			Run("wait 8"); // the results, then the leaderboard
			// The window holds one ad record, a show call and nothing else.
			Assert.Equal(new[] { "ShowInterstitialAd" }, Since("ad"));

			// The next interstitial loads 4 minutes after that one (most of them spent on Campaign, where frames are
			// cheap): spending the three shuffles before then asks in vain.
			Run("back", "back", "wait 200", "press 2"); // the first back closes it
			// Mark comes after the wait of 200 s, so only what the shuffles and the later wait
			// cause is checked.
			Mark();
			Run("press ShuffleButton", "press ShuffleButton", "press ShuffleButton");
			Assert.DoesNotContain(Since("ad"), a => a.Contains("Interstitial"));
			// Forty seconds more pass the 4 minutes, and the interstitial loads.
			Run("wait 40");
			Assert.Equal(new[] { "LoadInterstitialAd" }, Since("ad").Where(a => a.Contains("Interstitial")));
			Mark();
			// Random picks of free pairs, seeded with 1, run this board into a loss, and the
			// game-over screen shows the reloaded interstitial.
			Assert.Equal("GameOver", Play(new System.Random(1)));
			Assert.Contains("ShowInterstitialAd", Since("ad"));
			AssertNoException();
		}

		[Fact]
		public void Banner_OnATabletInGamePlayOnly_AClickStartsTheAdFreeHour_AndTheReturnTellsOncePerClick()
		{
			Menu(new HostSettings { Dpi = 60f }); // 480x320 at 60 dpi: a 9.6" tablet
			Run("press Play", "press Easy");
			// No banner is loaded on the menus before play starts.
			Assert.DoesNotContain(Engine.Recorded, r => r.Kind == "ad" && r.Detail.StartsWith("LoadBannerAd", StringComparison.Ordinal));
			Mark();
			Run("press 1");
			// Entering level 1 loads a centred medium-rectangle banner and shows it once. Hide and
			// destroy calls are left out of the check.
			Assert.Equal(new[] { "LoadBannerAd MEDIUM_RECT LAYOUT_CENTER", "ShowBannerAd" }, Since("ad").Where(a => a.Contains("Banner") && !a.Contains("Hide") && !a.Contains("Destroy")));
			// A tile's screen point taken before the click, compared after it to catch the
			// viewport change.
			Vector2 before = TilePoint(0);

			Assert.Contains("ad clicked: banner", Run("adclick"));
			Assert.NotEqual(before, TilePoint(0)); // the viewport is rebuilt without the banner's border
			Mark();
			// Within the ad-free hour neither a shuffle nor a restarted level shows an ad or loads
			// a banner.
			Run("press ShuffleButton", "back", "press Yes", "press 1");
			Assert.DoesNotContain(Since("ad"), a => a.StartsWith("Show", StringComparison.Ordinal) || a.StartsWith("LoadBannerAd", StringComparison.Ordinal));

			// In the background no frames run, so the game's clock holds.
			Run("pause");
			var clock = UnityEngine.Object.FindObjectOfType<QuaneLio.MahjongBase.Game.GameAdapterBase>().TimeController;
			// The elapsed time is read before a 5 s wait in the background and must be unchanged
			// after it.
			float elapsed = clock.ElapsedTime;
			Run("wait 5");
			Assert.Equal(elapsed, clock.ElapsedTime);
			// The first resume after the click thanks the player. The next pause and resume show
			// nothing, so the thanks comes once per click.
			string screen = Run("resume");
			Assert.Contains("modal: OkMessageWindowDrawer", screen);
			Assert.Contains("\"Thank you!\" \"Thanks for supporting Casual Mahjong! Ads are turned off for the next hour.\"", screen);
			Run("press OK", "pause");
			Assert.Contains("modal: none", Run("resume"));
			AssertNoException();
		}

		Vector2 TilePoint(int index)
		{
			Camera camera = UnityEngine.Object.FindObjectOfType<QuaneLio.MahjongBase.Gameplay.GameplayCameraController>().GamplayCamera;
			// The tile's world position projected through the gameplay camera, with depth dropped.
			// It moves when the camera's viewport is rebuilt.
			Vector3 point = camera.WorldToScreenPoint(host.Tiles[index].transform.position);
			return new Vector2(point.x, point.y);
		}

		[Fact]
		public void Analytics_PageViewsAndGameEvents_ReachFlurryGoogleAnalyticsAndFacebook()
		{
			Menu();
			Run("press Play", "press Easy", "press 1", "back", "press Yes");

			// Every scene visited gives, in the same order, a "Screen." event, a pageview and a
			// web hit whose cd parameter is the screen name.
			var pages = new[] { "MainMenu", "Campaigns", "Campaign", "Gameplay", "Campaign" }.Select(p => "Screen." + p).ToArray();
			// Substring(6) drops the "event " prefix, leaving "Screen.<name>".
			Assert.Equal(pages, Since("flurry").Where(e => e.StartsWith("event Screen.", StringComparison.Ordinal)).Select(e => e.Substring(6)));
			Assert.Equal(pages.Length, Since("flurry").Count(e => e == "pageview"));
			List<string> hits = Since("www");
			// Takes the value after "&cd=" up to the next "&".
			Assert.Equal(pages, hits.Select(url => url.Substring(url.IndexOf("&cd=", StringComparison.Ordinal) + 4).Split('&')[0]));
			Assert.All(hits, url => Assert.StartsWith("http://www.google-analytics.com/collect?v=1&ul=en-us&t=appview&sr=480x320&an=Casual+Mahjong&", url));
			// The client id in every hit is the identifier stored in prefs.
			Assert.All(hits, url => Assert.Contains("&aid=com.quanelio.games.casualmahjong&cid=" + PlayerPrefs.GetString("UniqueIdentifier") + "&", url));

			// An abandon inside the first minute falls in the "0-1min" bucket of total time.
			Assert.Equal(new[] { "event GameStart", "event GameAbandon {TotalTime=0-1min}" }, Since("flurry").Where(e => e.StartsWith("event Game", StringComparison.Ordinal)));
			Assert.Equal(new[] { "AppEvent GameStart", "AppEvent GameAbandon {TotalTime=0-1min}" }, Since("facebook").Where(e => e.StartsWith("AppEvent Game", StringComparison.Ordinal)));
			AssertNoException();
		}

		[Fact]
		public void Strings_OnAMachineInALanguageNotShipped_AreEnglish()
		{
			// The UI culture is restored in finally, so later tests on this thread keep their own.
			CultureInfo culture = CultureInfo.CurrentUICulture;
			try
			{
				CultureInfo.CurrentUICulture = new CultureInfo("fr-FR"); // no French strings are shipped

				string screen = Menu();

				// When the system language has no shipped strings, the locale helper falls back to
				// English.
				Assert.Equal("English", Context.LocaleHelper.CurrentLanguage);
				Assert.Contains("[Play]", screen);
				AssertNoException();
			}
			finally
			{
				CultureInfo.CurrentUICulture = culture;
			}
		}
	}
}
