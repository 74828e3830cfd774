/*
 * Plays the full game through HostGame against a simulated Facebook account, checking login and
 * logout, the friends leaderboard, invites, score posting, progress syncing and sharing. Each run
 * starts from a temporary prefs file and can share a temporary store file with other runs, so one
 * user's results can show up for another user after a later StartFresh. Assertions read the screen
 * dump returned by each host command, the recorded facebook calls, and the live managers reached
 * through MahjongContextBase. ClearLevel finishes a level by repeatedly tapping the first free
 * matching pair.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Host;
using QuaneLio.Common.BL.Impl.SocialFacebook;
using QuaneLio.Common.Campaigns;
using QuaneLio.MahjongBase.Context;
using UnityStandIn;
using Xunit;

namespace Tests
{
	/// <summary>Issue 11: Facebook login and logout, the friends leaderboard and invites, scores, progress sync and sharing.</summary>
	public class FacebookJobTests : IDisposable
	{
		/// <summary>
		/// Temporary prefs and store paths, deleted by Dispose after each test.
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

		// ---- set-up ----

		string TempFile()
		{
			string path = Path.GetTempFileName();
			// The file GetTempFileName creates is deleted at once, leaving a unique path with no
			// file behind it. A store starts absent and exists once a run has written to it.
			File.Delete(path);
			files.Add(path);
			return path;
		}

		/// <summary>A prefs file: the reminder already shown, optionally a best total and an edited campaigns document.</summary>
		string Prefs(int? bestTotal = null, Action<JsonArray> campaigns = null, Action<JsonArray> remoteCampaigns = null, string remoteOf = null)
		{
			var strings = new JsonObject { ["FB.LoginReminderShown"] = "" };
			var ints = new JsonObject();
			if (bestTotal != null)
			{
				// Score.BestScore is the integer pref holding the local best total.
				ints["Score.BestScore"] = bestTotal.Value;
			}
			if (campaigns != null)
			{
				strings["Campaigns"] = ShippedCampaigns.Edited(campaigns);
			}
			if (remoteCampaigns != null)
			{
				// Remote progress is stored under a key ending in the user's id, so remoteOf must
				// be the id the store assigned to that user.
				strings["Campaigns.Remote." + remoteOf] = ShippedCampaigns.Edited(remoteCampaigns);
			}
			string path = TempFile();
			File.WriteAllText(path, new JsonObject { ["Strings"] = strings, ["Ints"] = ints }.ToJsonString());
			return path;
		}

		/// <summary>Easy level 1 cleared (100 s, 500 points) and level 2 unlocked.</summary>
		static void EasyProgress(JsonArray campaigns)
		{
			JsonNode levels = campaigns[0]["levels"];
			levels[0]["bestTime"] = 100;
			levels[0]["bestScore"] = 500;
			levels[1]["unlocked"] = true;
		}

		/// <summary>One run of the game: a user signs in with the given prefs and store files and leaves.</summary>
		void Visit(string user, string store, string prefs)
		{
			// Every visit is a fresh start, so only the prefs and store files carry state from one
			// visit to the next.
			host.StartFresh(new HostSettings { FacebookUser = user, FacebookStore = store, PrefsFile = prefs });
			host.Run("press Log In");
			// OK closes the login success window.
			host.Run("press OK");
		}

		static string UserId(string store, string name)
		{
			// Reads the id the store assigned to the user with this first name. Single throws if
			// the name is missing or appears twice.
			return JsonNode.Parse(File.ReadAllText(store))["users"].AsArray().Single(user => (string)user["first_name"] == name)["id"].ToString();
		}

		static MahjongContextBase Context
		{
			get { return UnityEngine.Object.FindObjectOfType<MahjongContextBase>(); }
		}

		static FacebookManager Facebook
		{
			get { return Context.FacebookManager; }
		}

		static CampaignManager Campaigns
		{
			get { return Context.GameManager.CampaignManager; }
		}

		static List<string> Calls(string prefix)
		{
			// Returns the details in call order, so tests can count them or compare them exactly.
			return Engine.Recorded.Where(r => r.Kind == "facebook" && r.Detail.StartsWith(prefix, StringComparison.Ordinal)).Select(r => r.Detail).ToList();
		}

		static void NoException()
		{
			Assert.DoesNotContain(Engine.Recorded, r => r.Kind == "exception");
		}

		/// <summary>Plays the current level to its end: the first free matching pair each time, a shuffle when none is left.</summary>
		string ClearLevel()
		{
			string screen = null;
			// The 200-move cap stops a level that never clears. The loop also ends as soon as the
			// scene leaves GamePlay.
			for (int moves = 0; moves < 200 && Engine.LoadedScene == "GamePlay"; moves++)
			{
				// Each tile keeps its index, because the host taps tiles by index. Null entries
				// are skipped.
				var free = host.Tiles.Select((t, i) => new { t, i }).Where(x => x.t != null && x.t.free).ToList();
				// Picks the first pair of free tiles, in index order, whose types match. Requiring
				// b after a counts each pair only once.
				var pair = free.SelectMany(a => free.Where(b => b.i > a.i && Match(a.t.type, b.t.type)).Select(b => new[] { a.i, b.i })).FirstOrDefault();
				if (pair == null)
				{
					// With no free pair left, a shuffle rearranges the board and the loop tries
					// again. A shuffle still counts toward the cap.
					screen = host.Run("press ShuffleButton");
					continue;
				}
				host.Run("tile " + pair[0]);
				screen = host.Run("tile " + pair[1]);
			}
			Assert.Equal("GameClear", Engine.LoadedScene);
			// The results dialog stays 4 s, then the board slides in with its footer.
			for (int second = 0; second < 7; second++)
			{
				host.Run("wait 1");
			}
			return host.Run("back"); // closes the interstitial shown with the board
		}

		static bool Match(int a, int b)
		{
			// Types match when equal, when both lie in 34-37, or when both lie in 38-41.
			return a == b || (a >= 34 && a <= 37 && b >= 34 && b <= 37) || (a >= 38 && a <= 41 && b >= 38 && b <= 41);
		}

		void PlayEasyOne()
		{
			host.Run("press Play");
			host.Run("press Easy");
			host.Run("press 1");
		}

		// ---- the jobs ----

		[Fact]
		public void LogIn_FromSettings_ConnectingThenSuccess_LoadsTheUser_SettingsShowsNameAndLogOut()
		{
			host.StartFresh(new HostSettings { FacebookUser = "Alice", PrefsFile = Prefs() });
			host.Run("press SettingsButton");

			// Frame by frame: the settings window goes, the connecting window comes, then the success window.
			Assert.Null(HostGame.Press("Log In"));
			var modals = new List<string>();
			for (int frame = 0; frame < 60; frame++)
			{
				// Each step advances one frame's time and appends the current window's type name
				// only when it changes.
				Engine.Run(Engine.FrameTime);
				var window = Context.ModalWindowManager.CurrentModalWindow;
				string name = window == null ? "none" : window.GetType().Name;
				if (modals.LastOrDefault() != name)
				{
					modals.Add(name);
				}
			}
			// Empty gaps and the settings window are ignored. What remains must be exactly the
			// loading window followed by the success window.
			Assert.Equal(new[] { "LoadingModalWindowDrawer", "FacebookLoginSuccessWindowDrawer" }, modals.Where(m => m != "none" && m != "CloseButtonModalWindowDrawer"));
			// "wait 0" returns a screen dump without advancing time.
			string screen = host.Run("wait 0");
			Assert.Contains("labels: \"Success\" \"You are now connected to Facebook.\"", screen);

			screen = host.Run("press OK");
			Assert.Contains("modal: none", screen);
			Assert.DoesNotContain("[Log In]", screen);
			Assert.Equal("Alice", Facebook.LoggedInUser.FirstName);
			Assert.NotNull(Facebook.LoggedInUser.Picture);
			Assert.True(Facebook.HasWritePermissions);
			Assert.True(Facebook.ScoresRemotelyUpdated);
			// Login loads the scores exactly once.
			Assert.Single(Calls("API GET /app/scores?"));

			screen = host.Run("press SettingsButton");
			Assert.Contains("\"Facebook (Alice)\"", screen);
			Assert.Contains("[Log Out] [Share]", screen);
			NoException();
		}

		[Fact]
		public void LogIn_WithNoUser_FailureWindow_RetryTriesAgain_CloseCloses()
		{
			host.StartFresh(new HostSettings { PrefsFile = Prefs() });

			// With no FacebookUser set, the login fails and the failure window appears.
			string screen = host.Run("press Log In");
			Assert.Contains("modal: CloseButtonModalWindowDrawer", screen);
			Assert.Contains("labels: \"Failed\" \"Unable to connect to Facebook. Please try again.\"", screen);
			Assert.Contains("[Retry] [BtCloseStyle]", screen);

			screen = host.Run("press Retry");
			Assert.Contains("\"Failed\"", screen);
			// Retry makes a second Login call, which fails again.
			Assert.Equal(2, Calls("Login ").Count);

			screen = host.Run("press BtCloseStyle");
			Assert.Contains("modal: none", screen);
			Assert.Contains("[Log In]", screen);
			Assert.False(Facebook.IsLoggedIn);
			NoException();
		}

		[Fact]
		public void LogIn_FromTheGameClearFooter_ReplacesTheFakeBoardWithTheFriendsBoard()
		{
			host.StartFresh(new HostSettings { FacebookUser = "Bob", PrefsFile = Prefs() });
			PlayEasyOne();
			string screen = ClearLevel();
			// While logged out, the board after a clear shows a placeholder row for the player.
			Assert.Contains("\"Me\"", screen);
			Assert.Contains("[Log In] [NextOnCongratulationsButton]", screen);

			Assert.Contains("modal: FacebookLoginSuccessWindowDrawer", host.Run("press Log In"));
			host.Run("press OK");
			// One second lets the board refresh after the login.
			screen = host.Run("wait 1");

			// The best total after the clear is both the value shown on the board and the value
			// posted.
			int total = Context.MahjongScoreManager.BestScore.Value;
			Assert.Contains("\"Leaderboard\" \"1\" \"Bob\" \"" + total + "\"", screen);
			Assert.Contains("[Invite] [NextOnCongratulationsButton]", screen);
			Assert.Contains("API POST /me/scores {score=" + total + "}", Calls("API POST"));
			NoException();
		}

		[Fact]
		public void LogOut_RevertsProgressToTheBundledCampaigns_AndResetsTheBestTotal()
		{
			host.StartFresh(new HostSettings { FacebookUser = "Alice", PrefsFile = Prefs(500, EasyProgress) });
			host.Run("press Log In");
			host.Run("press OK");
			host.Run("press SettingsButton");

			// Log Out returns to the bundled campaigns and clears the best total, so the progress
			// in the prefs no longer shows.
			string screen = host.Run("press Log Out");
			Assert.Contains("\"Facebook\"", screen);
			Assert.Contains("[Log In]", screen);
			Assert.False(Facebook.IsLoggedIn);
			Assert.Null(Facebook.LoggedInUser);
			Assert.Null(Context.MahjongScoreManager.BestScore);

			host.Run("press BtCloseStyle");
			host.Run("press Play");
			screen = host.Run("press Easy");
			// EasyProgress had unlocked level 2, but after logout it is disabled again and level 1
			// shows no time.
			Assert.Contains("[BackButton] [1] [2 (disabled)]", screen);
			NoException();
		}

		[Fact]
		public void LeaderboardButton_LoggedOut_LogsInToTheBoard_InvitesFromRowAndFooter_BackToMainMenu()
		{
			string store = TempFile();
			// Two earlier visits put one user with 750 and one without any score into the shared
			// store.
			Visit("Bob", store, Prefs(750));
			Visit("Carol", store, Prefs());

			host.StartFresh(new HostSettings { FacebookUser = "Alice", FacebookStore = store, PrefsFile = Prefs() });
			string screen = host.Run("press LeaderboardButton");
			Assert.Contains("\"Log in with Facebook to play with your friends and compare your scores.\"", screen);
			host.Run("press Log In");
			screen = host.Run("press OK");

			// Bob's score, Alice without one, Carol to invite (no score); the footer comes once the board has slid in.
			Assert.Equal("Leaderboard", Engine.LoadedScene);
			// Scored users show a rank, name and score, and the current user shows 0. A user who
			// never posted shows "?" in place of a rank and can be invited.
			Assert.Contains("labels: \"Leaderboard\" \"1\" \"Bob\" \"750\" \"2\" \"Alice\" \"0\" \"?\" \"Carol\"\n", screen);
			Assert.Contains("buttons: [Invite] [BackButton]\n", screen);

			screen = host.Run("press Invite");
			// Pressing Invite on that row sends one app request addressed to the unscored user's
			// id.
			string carol = Calls("AppRequest").Single();
			Assert.EndsWith("\"Come play Casual Mahjong with me!\" to " + UserId(store, "Carol"), carol);
			// Once invited, the row's label changes to "???".
			Assert.Contains("\"Carol\" \"???\"", screen);

			screen = host.Run("wait 1");
			Assert.Contains("\"Invite more friends to play!\"", screen);
			host.Run("press Invite");
			// The footer's Invite sends a second request.
			Assert.Equal(2, Calls("AppRequest").Count);

			host.Run("press BackButton");
			Assert.Equal("MainMenu", Engine.LoadedScene);
			NoException();
		}

		[Fact]
		public void LeaderboardScene_OpenedLoggedOut_ShowsThePlaceholderBoardAfterThreeSeconds()
		{
			host.StartFresh(new HostSettings { PrefsFile = Prefs() });
			// Loads the scene directly, skipping the menu, while logged out.
			UnityEngine.Application.LoadLevel("Leaderboard");

			// After 2 s the placeholder board is not there yet, and by 4 s it has appeared.
			Assert.DoesNotContain("\"Me\"", host.Run("wait 2"));
			string screen = host.Run("wait 2");
			Assert.Equal("Leaderboard", Engine.LoadedScene);
			Assert.Contains("\"?\" \"Me\" \"200\"", screen);
			NoException();
		}

		[Fact]
		public void Leaderboard_WhenTheBoardCannotLoad_FailureWindow_RetryLoadsItOnceScoresArrive()
		{
			host.StartFresh(new HostSettings { FacebookUser = "Alice", PrefsFile = Prefs() });
			host.Run("press LeaderboardButton");
			// Signed in, the Graph store is out of reach (an empty store): the scores request fails.
			Assert.Null(HostGame.Press("Log In"));
			// Steps at most 30 frames until the library reports a login, so the store can be
			// swapped before OK starts the board load.
			for (int frame = 0; frame < 30 && !FB.IsLoggedIn; frame++)
			{
				Engine.Run(Engine.FrameTime);
			}
			Assert.True(FB.IsLoggedIn);
			// A fresh path with no file behind it makes the scores request fail.
			FacebookStandIn.StorePath = TempFile();

			string screen = host.Run("press OK");
			Assert.Equal("Leaderboard", Engine.LoadedScene);
			Assert.Contains("modal: LoadingModalWindowDrawer", screen);
			Assert.Contains("\"Loading the leaderboard...\"", screen);

			// After 15 s of loading the board gives up and shows the failure window.
			screen = host.Run("wait 15");
			Assert.Contains("modal: CloseButtonModalWindowDrawer", screen);
			Assert.Contains("[Retry] [BtCloseStyle]", screen);

			// The store is back; the scores poll (every 120 s) gets through, then Retry shows the board.
			FacebookStandIn.StorePath = null;
			// Together with the earlier 15 s, this runs past the 120 s poll, which now succeeds.
			host.Run("wait 110");
			Assert.True(Facebook.ScoresRemotelyUpdated);
			screen = host.Run("press Retry");
			Assert.Contains("modal: none", screen);
			Assert.Contains("labels: \"Leaderboard\" \"1\" \"Alice\" \"0\"", screen);
			NoException();
		}

		[Fact]
		public void GameClear_WhileLoggedIn_PostsTheBetterBest_AndASecondUserSeesIt()
		{
			string store = TempFile();
			Visit("Bob", store, Prefs());
			// The first visit only logs in, and with no best total there is nothing to post.
			Assert.Empty(Calls("API POST"));
			PlayEasyOne();
			string screen = ClearLevel();

			int total = Context.MahjongScoreManager.BestScore.Value;
			Assert.True(total > 0);
			// Exactly one post is made, carrying the new best total.
			Assert.Equal(new[] { "API POST /me/scores {score=" + total + "}" }, Calls("API POST"));
			Assert.Contains("\"Leaderboard\" \"1\" \"Bob\" \"" + total + "\"", screen);

			host.StartFresh(new HostSettings { FacebookUser = "Alice", FacebookStore = store, PrefsFile = Prefs() });
			host.Run("press LeaderboardButton");
			host.Run("press Log In");
			screen = host.Run("press OK");
			// The second user's board lists the first user's posted total above their own 0.
			Assert.Contains("labels: \"Leaderboard\" \"1\" \"Bob\" \"" + total + "\" \"2\" \"Alice\" \"0\"\n", screen);
			NoException();
		}

		[Fact]
		public void StoredBestAboveTheRemoteOne_IsPostedAtLogin()
		{
			string store = TempFile();
			Visit("Dana", store, Prefs(300));
			// The first visit posted the stored 300 because the store had no score yet.
			Assert.Equal("300", JsonNode.Parse(File.ReadAllText(store))["users"][0]["score"].ToString());

			Visit("Dana", store, Prefs(500));

			// On the second visit the local 500 beats the remote 300, so it is posted once at
			// login and stays the local best.
			Assert.Equal(new[] { "API POST /me/scores {score=500}" }, Calls("API POST"));
			Assert.Equal(500, Context.MahjongScoreManager.BestScore);
			Assert.Equal("500", JsonNode.Parse(File.ReadAllText(store))["users"][0]["score"].ToString());
			NoException();
		}

		[Fact]
		public void LogIn_MergesTheRemoteProgress_UploadsTheMerge_LogOutAndInBringsItBack()
		{
			string store = TempFile();
			Visit("Dana", store, Prefs());
			string id = UserId(store, "Dana");
			// Here: Easy level 1 cleared, level 2 open. Remote copy: level 1 faster (80 s), level 3 open.
			string prefs = Prefs(null, EasyProgress, campaigns =>
			{
				JsonNode levels = campaigns[0]["levels"];
				levels[0]["bestTime"] = 80;
				levels[0]["bestScore"] = 400;
				levels[2]["unlocked"] = true;
			}, id);

			Visit("Dana", store, prefs);
			// The remote copy is a JSON string stored inside the prefs JSON, hence the double
			// parse.
			JsonNode remote = JsonNode.Parse(JsonNode.Parse(File.ReadAllText(prefs))["Strings"]["Campaigns.Remote." + id].ToString());
			JsonNode easy = remote["campaigns"][0]["levels"];
			// The merge keeps the faster time (80), the higher score (500) and the unlocks from
			// both sides. That merged result is what is saved as the remote copy.
			Assert.Equal("80 500 true true", easy[0]["bestTime"] + " " + easy[0]["bestScore"] + " " + easy[1]["unlocked"] + " " + easy[2]["unlocked"]);

			host.Run("press SettingsButton");
			host.Run("press Log Out");
			host.Run("press BtCloseStyle");
			// Logout drops back to the bundled campaigns, which carry no scores.
			Assert.Null(Campaigns.Campaigns[0].Levels[0].BestScore);
			// Logged out, no friends are asked for; the next login asks once.
			int friendRequests = Calls("API GET /fql").Count;
			host.Run("wait 20");
			Assert.Equal(friendRequests, Calls("API GET /fql").Count);

			host.Run("press Log In");
			host.Run("press OK");
			// The new login asks for friends exactly once.
			Assert.Equal(friendRequests + 1, Calls("API GET /fql").Count);
			host.Run("press Play");
			string screen = host.Run("press Easy");
			// After logging in again the merged progress is back: 80 s shows as 01:20 and levels 2
			// and 3 are open.
			Assert.Contains("[BackButton] [1 / 01:20] [2] [3] [4 (disabled)]", screen);
			Assert.Equal(500, Campaigns.Campaigns[0].Levels[0].BestScore);
			NoException();
		}

		[Fact]
		public void Share_FromSettings_PostsTheAppsLinkNameIconAndStoreLinks()
		{
			host.StartFresh(new HostSettings { FacebookUser = "Alice", PrefsFile = Prefs() });
			host.Run("press Log In");
			host.Run("press OK");
			host.Run("press SettingsButton");

			string screen = host.Run("press Share");

			Assert.Contains("modal: none", screen);
			// One Feed call is made, carrying the app link, name, icon and both download links,
			// and no modal is left open.
			Assert.Equal(new[]
			{
				"Feed link=http://apps.facebook.com/" + FB.AppId + " name=Casual Mahjong picture=http://share.example/Resources/Facebook/shareIcon.png"
				+ " Free game download for Android=Get it on Google play https://play.google.com/store/apps/details?id=com.quanelio.games.casualmahjong"
				+ " Free game download for iOS=Download on the App Store http://appstore.com/casualmahjong"
			}, Calls("Feed"));
			NoException();
		}
	}
}
