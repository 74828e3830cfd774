/*
 * Exercises the shared services directly, without loading a scene. CampaignManager loads, saves
 * and upgrades campaign progress, UnlockManager picks the next level, ScoreManager keeps the best
 * total in PlayerPrefs, and FacebookManager and the retrying request object work against a local
 * JSON store. Tests begin with Engine.Reset, directly or through StartFresh, so PlayerPrefs and
 * recorded calls start empty. The Facebook tests also write a fresh store file with two users,
 * which Dispose deletes. Results are checked through a compact text description of the campaigns,
 * the recorded facebook calls and the managers' public state.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Facebook;
using QuaneLio.Common.BL.Impl.SocialFacebook;
using QuaneLio.Common.Campaigns;
using QuaneLio.Common.Campaigns.Model;
using QuaneLio.Common.Score.Impl;
using QuaneLio.Games.CasualMahjong.Campaigns;
using UnityEngine;
using UnityStandIn;
using Xunit;

namespace Tests
{
	/// <summary>The common services of issue 3: campaigns, unlocks, scores and Facebook.</summary>
	public class CommonServicesTests : IDisposable
	{
		string store; // the Facebook stand-in's store file, when the test has one

		public void Dispose()
		{
			if (store != null)
			{
				File.Delete(store);
			}
		}

		/// <summary>
		/// Counts each upgrade the manager asks for while the base class still does the real work.
		/// This lets a test tell a one-time upgrade from one repeated on every start.
		/// </summary>
		class CountingVersionManager : CasualMahjongCampaignsVersionManager
		{
			public int Upgrades;

			public override void Update(IList<Campaign> campaigns, int fromVersion, int toVersion)
			{
				base.Update(campaigns, fromVersion, toVersion);
				Upgrades++;
			}
		}

		static CampaignManager NewCampaigns() { return new CampaignManager(new CasualMahjongCampaignsVersionManager()); }

		/// <summary>
		/// One text per campaign, with each level written as layout/tiles, + or - for unlocked,
		/// then best time and best score. A missing value prints as nothing, as in "Pyramid/56+/".
		/// </summary>
		static string Describe(IList<Campaign> campaigns)
		{
			return string.Join(" | ", campaigns.Select(c => c.Name + ": " + string.Join(", ", c.Levels.Select(l =>
				l.Layout + "/" + l.Tiles + (l.IsUnlocked ? "+" : "-") + l.BestTime?.ToString(CultureInfo.InvariantCulture) + "/" + l.BestScore))));
		}

		static int FacebookCalls(string prefix)
		{
			// Ordinal prefix match on the details of recorded facebook calls, so a prefix also
			// counts calls that carry query strings after it.
			return Engine.Recorded.Count(r => r.Kind == "facebook" && r.Detail.StartsWith(prefix, StringComparison.Ordinal));
		}

		static void AssertNoExceptions() { Assert.DoesNotContain(Engine.Recorded, r => r.Kind == "exception"); }

		/// <summary>Facebook's store holds Ann and Bob with these scores (null: none); Ann signs in.</summary>
		void StartFacebook(int? annScore, int? bobScore)
		{
			Engine.Reset();
			FacebookStandIn.Reset();
			// A GUID in the name gives each test its own store file, so tests running side by side
			// never share one.
			store = Path.Combine(Path.GetTempPath(), "CommonServicesTests-" + Guid.NewGuid().ToString("N") + ".json");
			// Builds one user record. A null score leaves the score field out entirely rather than
			// writing null.
			Func<string, string, int?, string> user = (id, name, score) =>
				"{\"id\":\"" + id + "\",\"first_name\":\"" + name + "\",\"permissions\":[]" + (score == null ? "" : ",\"score\":" + score) + "}";
			File.WriteAllText(store, "{\"users\":[" + user("1", "Ann", annScore) + "," + user("2", "Bob", bobScore) + "],\"requests\":[]}");
			FacebookStandIn.StorePath = store;
			FacebookStandIn.UserName = "Ann";
		}

		static FacebookManager LogIn(ScoreManager scores)
		{
			var facebook = new FacebookManager(scores);
			bool? loggedIn = null;
			// Login reports through its callbacks. loggedIn stays null until one of them runs, and
			// one second of engine time lets the login complete.
			facebook.Login(() => loggedIn = true, () => loggedIn = false);
			Engine.Run(1f);
			Assert.True(loggedIn);
			return facebook;
		}

		static string Leaderboard(FacebookManager facebook)
		{
			return string.Join(", ", facebook.Scores.Select(s => s.OwnerFirstName + " " + s.Value));
		}

		[Fact]
		public void Campaigns_LoadFromTheBundledAsset_ThenFromPlayerPrefsAfterSave()
		{
			Engine.Reset();
			var campaigns = NewCampaigns();

			Assert.Equal(new[] { "Easy", "Traditional", "White", "Yellow", "Orange", "Magenta" }, campaigns.Campaigns.Select(c => c.Name));
			Assert.All(campaigns.Campaigns, c => Assert.Equal(6, c.Levels.Count));
			// Across all campaigns, only Easy's first level starts unlocked.
			Assert.Equal(new[] { campaigns.Campaigns[0].Levels[0] }, campaigns.Campaigns.SelectMany(c => c.Levels).Where(l => l.IsUnlocked));
			Assert.False(PlayerPrefs.HasKey("Campaigns")); // the asset is at the current version: nothing to write

			Level first = campaigns.Campaigns[0].Levels[0];
			first.BestTime = 61.3f;
			first.BestScore = 420;
			campaigns.Campaigns[0].Levels[1].IsUnlocked = true;
			// Save writes every campaign to PlayerPrefs. The second manager then reads that copy
			// instead of the bundled asset, and the two descriptions must match field for field.
			campaigns.Save();
			var reloaded = NewCampaigns();

			Assert.Equal(Describe(campaigns.Campaigns), Describe(reloaded.Campaigns));
			// Level 2 shows "+" with no time or score, and level 3 is still locked.
			Assert.StartsWith("Easy: Twins/36+61.3/420, Pyramid/56+/, Cross/72-/,", Describe(reloaded.Campaigns));
		}

		[Fact]
		public void Campaigns_SavedWithoutVersion_AreUpgradedOnce()
		{
			Engine.Reset();
			// A saved document with no version field, holding a single Easy level.
			PlayerPrefs.SetString("Campaigns",
				"{\"campaigns\":[{\"name\":\"Easy\",\"levels\":[{\"layout\":\"Twins\",\"tiles\":36,\"unlocked\":true,\"bestTime\":50.5,\"bestScore\":300}]}]}");
			var versions = new CountingVersionManager();

			// The first manager upgrades and stores the result. The second finds it current and
			// does not upgrade again, so the count stays at one.
			new CampaignManager(versions);
			var restarted = new CampaignManager(versions);

			Assert.Equal(1, versions.Upgrades);
			// The upgrade keeps the saved data: one Easy level with its time and score.
			Assert.Equal("Easy: Twins/36+50.5/300", Describe(restarted.Campaigns));
		}

		[Fact]
		public void Unlocks_FollowTheCampaignOrder_AndAReplayNeverSkipsAhead()
		{
			Engine.Reset();
			var campaigns = NewCampaigns();
			var unlocks = new UnlockManager(campaigns);
			Campaign easy = campaigns.Campaigns[0], traditional = campaigns.Campaigns[1];

			// Finishing each Easy level unlocks and returns the next one. Finishing Easy's last
			// level moves on to Traditional's first.
			for (int i = 0; i < 5; i++)
			{
				Assert.Same(easy.Levels[i + 1], unlocks.UnlockNextLevel(easy.Levels[i]));
			}
			Assert.Same(traditional.Levels[0], unlocks.UnlockNextLevel(easy.LastLevel));

			// Replaying a level whose successor is already unlocked returns null and unlocks
			// nothing further ahead.
			Assert.Null(unlocks.UnlockNextLevel(easy.Levels[2]));
			Assert.False(traditional.Levels[1].IsUnlocked);

			Assert.Same(traditional.Levels[1], unlocks.UnlockNextLevel()); // the timed unlock takes the next locked level
			foreach (Level level in campaigns.Campaigns.SelectMany(c => c.Levels))
			{
				level.IsUnlocked = true;
			}
			// Once every level is unlocked nothing is left to unlock. CanUnlockNextLevel is false,
			// and finishing the very last level returns null.
			Assert.False(unlocks.CanUnlockNextLevel());
			Assert.Null(unlocks.UnlockNextLevel(campaigns.Campaigns.Last().LastLevel));
		}

		[Fact]
		public void ScoreManager_KeepsTheBestTotal_AcrossRestarts()
		{
			Engine.Reset();
			var scores = new ScoreManager();
			// Init loads the stored best, which is null before any score has been set.
			scores.Init();
			var raised = new List<int>();
			scores.BestScoreUpdated += (sender, e) => raised.Add(e.Score);

			Assert.Null(scores.BestScore);
			// The same score twice raises BestScoreUpdated only once, because an equal score is
			// not a new best.
			scores.SetNewScore(150);
			scores.SetNewScore(150);
			// A new manager reading PlayerPrefs shows that the best total was persisted.
			var restarted = new ScoreManager();
			restarted.Init();

			Assert.Equal(new[] { 150 }, raised);
			Assert.Equal(150, restarted.BestScore);
		}

		[Fact]
		public void FacebookLogin_LoadsTheUserAndTheLeaderboard_AndAdoptsAHigherRemoteBest()
		{
			// The signed-in user's remote best is 500 and the other user's is 900.
			StartFacebook(500, 900);
			var scores = new ScoreManager();
			scores.Init();
			FacebookManager facebook = LogIn(scores);

			Assert.Equal("Ann", facebook.LoggedInUser.FirstName);
			Assert.Equal("1", facebook.LoggedInUser.ID);
			// Entries are ordered from the highest score down.
			Assert.Equal("Bob 900, Ann 500", Leaderboard(facebook));
			var restarted = new ScoreManager();
			restarted.Init();
			// The local best was empty, so the remote 500 is adopted and stored. It is not higher
			// than the remote value, so nothing is posted back.
			Assert.Equal(500, restarted.BestScore);
			Assert.Equal(0, FacebookCalls("API POST"));
			AssertNoExceptions();
		}

		[Fact]
		public void FacebookLogout_ClearsUserAndLeaderboard_AndStopsThePolling()
		{
			StartFacebook(500, 900);
			var scores = new ScoreManager();
			scores.Init();
			FacebookManager facebook = LogIn(scores);
			// Login fetches the scores once, and the poll fetches them a second time within 121 s.
			Engine.Run(121f); // the leaderboard is polled every 120 s
			Assert.Equal(2, FacebookCalls("API GET /app/scores"));

			facebook.Logout();
			// 250 s would cover two more polls. The count stays at 2 because logout stopped the
			// polling.
			Engine.Run(250f);

			Assert.Null(facebook.LoggedInUser);
			Assert.Empty(facebook.Scores);
			Assert.Equal(2, FacebookCalls("API GET /app/scores"));
			AssertNoExceptions();
		}

		[Fact]
		public void FacebookPermissions_AreReadFromTheStatusAndTheFlagPerKeyReplies()
		{
			// The first reply style lists entries with a status, and only "granted" ones are kept.
			// The second is a single object of flags, where 1 keeps a key and 0 drops it.
			Assert.Equal(new[] { "basic_info" }, Util.DeserializeJSONPermissions(
				"{\"data\":[{\"permission\":\"basic_info\",\"status\":\"granted\"},{\"permission\":\"publish_actions\",\"status\":\"declined\"}]}"));
			Assert.Equal(new[] { "installed", "publish_actions" }, Util.DeserializeJSONPermissions(
				"{\"data\":[{\"installed\":1,\"basic_info\":0,\"publish_actions\":1}]}"));
		}

		[Fact]
		public void FacebookRequest_RetriesAFailureThreeTimes_ThenStaysInError()
		{
			Engine.Reset();
			FacebookStandIn.Reset(); // nobody signed in: the Graph API answers with error 2500
			bool answered = false;
			// The success callback only flags that an answer arrived, and here it must never run.
			var requestor = new FBAutoRetryRequestor("/me?fields=id,first_name", HttpMethod.GET, result => answered = true, null, true);
			var states = new List<FBRequestorState>();
			requestor.StateChanged += (r, from, to) => states.Add(to);

			requestor.PerformRequest();
			// Six retry delays leave room for the first attempt and every retry with its wait.
			Engine.Run(6 * FBAutoRetryRequestor.RetryDelayInSeconds);

			var attempt = new[] { FBRequestorState.Performing, FBRequestorState.Error };
			var retry = new[] { FBRequestorState.Retrying }.Concat(attempt);
			// The first attempt goes Performing then Error. Each of three retries adds Retrying,
			// Performing and Error, so four calls reach the API before the requestor stays in
			// Error.
			Assert.Equal(attempt.Concat(retry).Concat(retry).Concat(retry), states);
			Assert.Equal(4, FacebookCalls("API GET /me"));
			Assert.Equal(2500, requestor.Error.Code);
			Assert.False(answered);
			AssertNoExceptions();
		}
	}
}
