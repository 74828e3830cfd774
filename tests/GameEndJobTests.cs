using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Host;
using QuaneLio.Common.Campaigns.Model;
using QuaneLio.MahjongBase.Context;
using QuaneLio.MahjongBase.Game;
using QuaneLio.MahjongBase.Scenes;
using UnityEngine;
using UnityStandIn;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
	/// <summary>
	/// Issue 10: the end of a game through the host's scenes: game clear (results, leaderboard, footer, Next), saved
	/// progress, the next level, Congratulations at the end of a campaign, game over and Play Again.
	/// </summary>
	public class GameEndJobTests : IDisposable
	{
		readonly string prefsFile = Path.Combine(Path.GetTempPath(), "GameEndJobTests-" + Guid.NewGuid() + ".json");
		HostGame host;

		public void Dispose()
		{
			File.Delete(prefsFile);
		}

		static game Board { get { return Object.FindObjectOfType<game>(); } }
		static GameAdapterBase Adapter { get { return Object.FindObjectOfType<GameAdapterBase>(); } }
		static MahjongContextBase Context { get { return Object.FindObjectOfType<MahjongContextBase>(); } }
		static Campaign Easy { get { return Context.GameManager.CampaignManager.Campaigns.First(c => c.Name == "Easy"); } }

		/// <summary>Starts the program on the test's prefs file and closes the first-run login reminder if shown.</summary>
		void Start()
		{
			host = new HostGame();
			if (host.StartFresh(new HostSettings { PrefsFile = prefsFile }).Contains("[BtCloseStyle]"))
			{
				host.Run("press BtCloseStyle");
			}
		}

		/// <summary>From MainMenu into Easy level n.</summary>
		void Level(int number)
		{
			host.Run("press Play");
			host.Run("press Easy");
			host.Run("press " + number);
			Assert.Equal("GamePlay", Engine.LoadedScene);
		}

		/// <summary>Plays the board to its end the player's way: the hint button, then the two hinted tiles; shuffle when needed.</summary>
		string PlayToTheEnd()
		{
			// Three hints do not last a board; the count is the scene's inspector value. Set it a frame ahead, as the
			// hint button is told apart by its text (the count).
			Board.hints = 1000;
			string screen = host.Run("wait 0.1");
			while (Engine.LoadedScene == "GamePlay")
			{
				if (Board.shuffleNedeed)
				{
					screen = host.Run("press ShuffleButton");
					continue;
				}
				bool interstitial = host.Run("press HintButton").Contains("interstitial ad on screen");
				List<tile> hinted = host.Tiles.Where(t => Board.IsHintTile(t.gameObject)).ToList();
				Assert.Equal(2, hinted.Count);
				if (interstitial)
				{
					host.Run("back"); // the user closes the interstitial the first hint brings
				}
				host.Run("tile " + host.Tiles.IndexOf(hinted[0]));
				screen = host.Run("tile " + host.Tiles.IndexOf(hinted[1]));
			}
			return screen;
		}

		/// <summary>No move and no shuffle left: every free tile is given a kind of its own, with the shuffles spent.</summary>
		void LeaveNoMove()
		{
			Board.shuffles = 0;
			int type = 0;
			foreach (tile t in host.Tiles.Where(t => t.free))
			{
				t.type = type++;
			}
		}

		static List<string> Labels()
		{
			return Engine.Gui.Where(item => item.Kind != "button" && !string.IsNullOrEmpty(item.Text)).Select(item => item.Text.Trim()).ToList();
		}

		static GuiItem Next()
		{
			return Engine.Gui.Single(item => item.Kind == "button" && item.Style == "NextOnCongratulationsButton");
		}

		static void AssertNoException()
		{
			Assert.DoesNotContain(Engine.Recorded, r => r.Kind == "exception");
		}

		[Fact]
		public void GameClear_ShowsResultsThenLeaderboardFooterAndNext_SavesTheProgress_AndBackGoesToCampaign()
		{
			Start();
			Level(1);
			string screen = PlayToTheEnd();

			// The results: three gold dragons (a clear under 4 minutes) fading in, the time and the best time, the
			// gain over the old best (none on a first clear) counting down into the total points.
			Assert.Equal("GameClear", Engine.LoadedScene);
			Assert.Contains("modal: CongratulationsModalWindowDrawer", screen);
			Level first = Easy.Levels[0];
			int score = first.BestScore.Value;
			string time = TimeSpan.FromSeconds((int)first.BestTime.Value).ToString(@"mm\:ss");
			Assert.Equal(new[] { time, "Best:", time, "+" + score, "Points:", "0" }, Labels());
			Assert.Equal(3, Engine.Gui.Count(item => item.Texture == "Dragon"));
			host.Run("wait 2");
			Assert.Equal(new[] { time, "Best:", time, "+0", "Points:", score.ToString() }, Labels());

			// Back is the results window's while it is open: it stays.
			Assert.Contains("modal: CongratulationsModalWindowDrawer", host.Run("back"));
			Assert.Equal("GameClear", Engine.LoadedScene);

			// Then the placeholder board, the player's total in the middle row of five, the login footer and a flashing Next.
			screen = host.Run("wait 3");
			Assert.Contains("modal: none", screen);
			List<string> board = Labels().SkipWhile(text => text != "Leaderboard").Skip(1).Take(15).ToList();
			Assert.Equal(new[] { "?", "Me", score.ToString() }, board.Skip(6).Take(3));
			Assert.Equal(4, board.Count(text => text == "???") / 2);
			Assert.Contains("[Log In]", screen);
			float alpha = Next().Alpha;
			host.Run("wait 0.5");
			Assert.NotEqual(alpha, Next().Alpha);
			AssertNoException();

			host.Run("back");
			Assert.Equal("Campaign", Engine.LoadedScene);

			// A restart on the same prefs file: level 1 keeps its best time and score, level 2 stays unlocked, and
			// the clear counted toward the rating prompt.
			Start();
			host.Run("press Play");
			screen = host.Run("press Easy");
			Assert.Contains("[1 / " + time + "] [2] [3 (disabled)]", screen);
			Assert.Equal(score, Easy.Levels[0].BestScore);
			Assert.Equal(1, PlayerPrefs.GetInt("com.lorvovan.common.rating.GamesCompleted"));
			AssertNoException();
		}

		[Fact]
		public void Replay_SlowerAndWithFewerPoints_KeepsTheBestTimeAndScore()
		{
			Start();
			Easy.Levels[0].BestTime = 1f;
			Easy.Levels[0].BestScore = 1000;
			Level(1);
			PlayToTheEnd();
			LevelResult result = Easy.Levels[0].Result;
			string time = TimeSpan.FromSeconds(result.Time).ToString(@"mm\:ss");
			Assert.Equal(new[] { time, "Best:", "00:01", result.Score.ToString(), "Best:", "1000", "+0", "Points:", "0" }, Labels());
			Assert.Equal(3, Engine.Gui.Count(item => item.Texture == "Dragon"));
			Assert.Equal(1f, Easy.Levels[0].BestTime);
			Assert.Equal(1000, Easy.Levels[0].BestScore);
		}

		[Fact]
		public void FirstClear_AtZeroPoints_IsSaved()
		{
			Start();
			Level(1);
			// Penalties can leave a score at 0 (it is clamped there): here each match's points are taken back.
			GameAdapterBase.TilesMatchAction takeBack = () => Adapter.DecreaseScore(Adapter.Score);
			GameAdapterBase.OnTilesMatched += takeBack;
			try
			{
				PlayToTheEnd();
			}
			finally
			{
				GameAdapterBase.OnTilesMatched -= takeBack;
			}
			Assert.Equal(0, Easy.Levels[0].Result.Score);
			Assert.Contains("[NextOnCongratulationsButton]", host.Run("wait 6"));
			AssertNoException();
			string time = TimeSpan.FromSeconds(Easy.Levels[0].Result.Time).ToString(@"mm\:ss");

			Start();
			host.Run("press Play");
			Assert.Contains("[1 / " + time + "] [2] [3 (disabled)]", host.Run("press Easy"));
		}

		[Fact]
		public void Next_PlaysTheNextLevel_AndAfterTheLastLevelOfACompletedCampaign_OpensCongratulations_WhoseNextAndBackGoToCampaigns()
		{
			Start();
			// Levels 1 to 5 played before (the game's own progress state, set here); level 6 is still locked.
			for (int i = 0; i < 5; i++)
			{
				Easy.Levels[i].IsUnlocked = true;
				Easy.Levels[i].BestTime = 600f;
				Easy.Levels[i].BestScore = 10;
			}
			Level(5);
			PlayToTheEnd();
			Assert.Equal("GameClear", Engine.LoadedScene);
			// A replay: the results also show the score and the old best score, and only the gain goes to the total.
			int score = Easy.Levels[4].BestScore.Value;
			string time = TimeSpan.FromSeconds((int)Easy.Levels[4].BestTime.Value).ToString(@"mm\:ss");
			Assert.Equal(new[] { time, "Best:", time, score.ToString(), "Best:", "10", "+" + (score - 10), "Points:", "0" }, Labels());
			Assert.Equal(score - 10, Context.MahjongScoreManager.BestScore);
			Assert.True(Easy.Levels[5].IsUnlocked);
			Assert.Contains("[NextOnCongratulationsButton]", host.Run("wait 6"));

			string screen = host.Run("press NextOnCongratulationsButton");
			Assert.Equal("GamePlay", Engine.LoadedScene);
			Assert.Same(Easy.Levels[5], Easy.CurrentLevel);
			Assert.Contains("tiles: " + Easy.Levels[5].Tiles + " ", screen);

			PlayToTheEnd();
			Assert.True(Easy.IsCompleted);
			host.Run("wait 6");
			screen = host.Run("press NextOnCongratulationsButton");
			Assert.Equal("Congratulations", Engine.LoadedScene);
			Assert.Contains("\"Congratulations!\"", screen);

			// The next campaign was unlocked by the clear.
			screen = host.Run("press NextOnCongratulationsButton");
			Assert.Equal("Campaigns", Engine.LoadedScene);
			Assert.Contains("[Traditional]", screen);

			Engine.LoadScene("Congratulations");
			host.Run("wait 1");
			host.Run("back");
			Assert.Equal("Campaigns", Engine.LoadedScene);
			AssertNoException();
		}

		[Fact]
		public void GameOver_WhenNoMoveAndNoShuffleIsLeft_TellsTheAds_PlayAgainReplaysTheLevel_AndBackGoesToCampaign()
		{
			Start();
			Level(1);
			LeaveNoMove();
			int recorded = Engine.Recorded.Count;
			string screen = host.Run("wait 1");
			Assert.Equal("GameOver", Engine.LoadedScene);
			Assert.Contains("[PlayAgainButton]", screen);
			Assert.Contains("\"Game Over\"", screen);
			Assert.Contains(Engine.Recorded.Skip(recorded), r => r.Kind == "ad" && r.Detail == "ShowInterstitialAd");
			host.Run("back"); // closes it

			screen = host.Run("press PlayAgainButton");
			Assert.Equal("GamePlay", Engine.LoadedScene);
			Assert.Same(Easy.Levels[0], Easy.CurrentLevel);
			Assert.Contains("tiles: " + Easy.Levels[0].Tiles + " ", screen);

			LeaveNoMove();
			host.Run("wait 1");
			Assert.Equal("GameOver", Engine.LoadedScene);
			host.Run("back");
			Assert.Equal("Campaign", Engine.LoadedScene);
			AssertNoException();
		}
	}
}
