using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using Host;
using QuaneLio.MahjongBase.Context;
using QuaneLio.MahjongBase.Game;
using QuaneLio.MahjongBase.Gameplay;
using UnityEngine;
using UnityStandIn;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
	/// <summary>Playing a board (issue 9): from the start into Easy level 1, through the host's GamePlay scene.</summary>
	public class GamePlayJobTests
	{
		/// <summary>TouchHandler's selection radius in pixels (scale factor 1 at 480x320).</summary>
		const float Radius = 44f;

		HostGame host;

		static game Board { get { return Object.FindObjectOfType<game>(); } }
		static GameAdapterBase Adapter { get { return Object.FindObjectOfType<GameAdapterBase>(); } }
		static Camera GameCamera { get { return Object.FindObjectOfType<GameplayCameraController>().GamplayCamera; } }

		string Enter(HostSettings settings = null)
		{
			host = new HostGame();
			host.StartFresh(settings ?? new HostSettings());
			host.Run("press BtCloseStyle");
			host.Run("press Play");
			host.Run("press Easy");
			string screen = host.Run("press 1");
			Assert.Equal("GamePlay", Engine.LoadedScene);
			return screen;
		}

		static bool Matches(tile a, tile b)
		{
			return a != b && (a.type == b.type || (a.type >= 34 && a.type <= 37 && b.type >= 34 && b.type <= 37) || (a.type >= 38 && b.type >= 38));
		}

		/// <summary>The first free matching pair in the order the game scans (FindObjectsOfType), or null.</summary>
		tile[] FirstFreePair()
		{
			tile a = host.Tiles.FirstOrDefault(t => t.free && host.Tiles.Any(u => u.free && Matches(t, u)));
			return a == null ? null : new[] { a, host.Tiles.First(u => u.free && Matches(a, u)) };
		}

		string Tap(tile t) { return host.Run("tile " + host.Tiles.IndexOf(t)); }
		string Tap(Vector2 p) { return host.Run(string.Format(CultureInfo.InvariantCulture, "tap {0} {1}", p.x, p.y)); }

		string MatchFirstFreePair()
		{
			tile[] pair = FirstFreePair();
			Tap(pair[0]);
			return Tap(pair[1]);
		}

		/// <summary>A tile's box on screen in GUI coordinates (y down).</summary>
		static RectangleF Box(tile t)
		{
			Vector3 a = GameCamera.WorldToScreenPoint(t.transform.position - t.size * 0.5f), b = GameCamera.WorldToScreenPoint(t.transform.position + t.size * 0.5f);
			return RectangleF.FromLTRB(a.x, Screen.height - b.y, b.x, Screen.height - a.y);
		}

		static Vector2 Centre(tile t) { RectangleF r = Box(t); return new Vector2(r.X + r.Width / 2f, r.Y + r.Height / 2f); }

		static float Distance(Vector2 p, tile t)
		{
			RectangleF r = Box(t);
			return Vector2.Distance(p, new Vector2(Math.Min(Math.Max(p.x, r.Left), r.Right), Math.Min(Math.Max(p.y, r.Top), r.Bottom)));
		}

		static bool Same(Vector3 a, Vector3 b) { return Math.Abs(a.x - b.x) + Math.Abs(a.y - b.y) + Math.Abs(a.z - b.z) < 0.001f; }
		static GuiItem Drawn(string styleOrTexture) { return Engine.Gui.FirstOrDefault(item => item.Style == styleOrTexture || item.Texture == styleOrTexture); }
		static void AssertNoException() { Assert.DoesNotContain(Engine.Recorded, r => r.Kind == "exception"); }

		[Fact]
		public void Deal_PlacesOneTilePerLayoutCell_UpperFloorsCover_AndTheCameraFitsAndCentresTheBoard()
		{
			Enter();
			string layout = Object.FindObjectOfType<MahjongContextBase>().GameLayoutManager.CurrentLayoutFilename;
			string cells = File.ReadAllText(Path.Combine(Engine.ResourcesRoot, "Layouts", layout + ".lay")).Split('\n')[2];
			Vector3 size = Scenes.TileSize;
			foreach (int i in Enumerable.Range(0, cells.Length).Where(i => cells[i] == '1'))
			{
				int floor = i / 680, row = i % 680 / 34, column = i % 34;
				var expected = new Vector3(column * 0.5f * size.x - floor * Scenes.TilePerspective.x, -row * 0.5f * size.y - floor * Scenes.TilePerspective.y,
					-floor * size.z - row * 0.5f * Scenes.DeltaZPerLine);
				Assert.Single(host.Tiles, t => Same(t.transform.position, expected));
			}

			// A tile with one on the floor above overlapping it is blocked, and the one above is nearer the camera.
			var covered = host.Tiles.Select(under => new { under, above = host.Tiles.FirstOrDefault(t => t.normalizedPosition.z == under.normalizedPosition.z - 1
				&& Math.Abs(t.normalizedPosition.x - under.normalizedPosition.x) < 1f && Math.Abs(t.normalizedPosition.y - under.normalizedPosition.y) < 1f) })
				.Where(pair => pair.above != null).ToList();
			Assert.NotEmpty(covered);
			Assert.All(covered, pair => Assert.True(!pair.under.free && pair.above.transform.position.z < pair.under.transform.position.z));

			// The frame (the tiles' bounds plus a tile on each side) fills the camera's viewport on one axis, centred.
			Vector3 min = new Vector3(host.Tiles.Min(t => t.transform.position.x) - size.x, host.Tiles.Min(t => t.transform.position.y) - size.y, 0f);
			Vector3 max = new Vector3(host.Tiles.Max(t => t.transform.position.x) + size.x, host.Tiles.Max(t => t.transform.position.y) + size.y, 0f);
			Vector3 low = GameCamera.WorldToScreenPoint(min), high = GameCamera.WorldToScreenPoint(max);
			float left = GameCamera.rect.x * Screen.width, bottom = GameCamera.rect.y * Screen.height;
			float width = GameCamera.pixelWidth, height = GameCamera.pixelHeight;
			Assert.True(low.x >= left - 1f && high.x <= left + width + 1f && low.y >= bottom - 1f && high.y <= bottom + height + 1f);
			Assert.True(Math.Abs(high.x - low.x - width) < 1f || Math.Abs(high.y - low.y - height) < 1f);
			Assert.Equal(left + width / 2f, (low.x + high.x) / 2f, 0);
			Assert.Equal(bottom + height / 2f, (low.y + high.y) / 2f, 0);
			AssertNoException();
		}

		[Fact]
		public void Taps_SelectDeselectAndMatch_PickingTheNearestFreeTile_WithTheSelectedTypeFirst()
		{
			Enter();
			List<tile> free = host.Tiles.Where(t => t.free).ToList();
			// A tile with no free tile of its type within reach: tapping it again deselects it.
			tile first = free.First(a => !free.Any(b => b != a && b.type == a.type && Distance(Centre(a), b) < Radius));
			Assert.Contains("sound: selection", Tap(first));
			Assert.True(Board.selected == first.gameObject);
			Assert.Contains("sound: selection", Tap(first));
			Assert.True(Board.selected == null);

			// A selected tile, then a tap on a free tile of another type that has a free tile of the selected type
			// within reach: that one is taken, and the pair is removed.
			var move = (from a in free where !free.Any(b => b != a && b.type == a.type && Distance(Centre(a), b) < Radius)
				from b in free where !Matches(a, b)
				let c = free.Where(c => c != a && c.type == a.type && Distance(Centre(b), c) < Radius).OrderBy(c => Distance(Centre(b), c)).FirstOrDefault()
				where c != null select new { selected = a, tapped = b, partner = c }).First();
			Tap(move.selected);
			string screen = Tap(move.tapped);
			Assert.Contains("sound: clearTile", screen);
			Assert.True(move.selected == null && move.partner == null && move.tapped != null);
			Assert.Equal(5, Adapter.Score);
			Assert.Equal("5", Engine.Gui.Last(item => item.Style == "InGameTimeStatus").Text);

			// Off the board's edge: the nearest free tile within reach is selected.
			free = host.Tiles.Where(t => t.free).ToList();
			RectangleF right = Box(free.OrderBy(t => Box(t).Right).Last());
			var beside = new Vector2(right.Right + 12f, right.Y + right.Height / 2f);
			tile nearest = free.OrderBy(t => Distance(beside, t)).First();
			Tap(beside);
			Assert.True(Board.selected == nearest.gameObject);

			// A free tile of another type (none of the selected type near it) takes the selection.
			tile other = free.First(b => !Matches(nearest, b) && !free.Any(c => c != nearest && c.type == nearest.type && Distance(Centre(b), c) < Radius));
			Assert.Contains("sound: selection", Tap(other));
			Assert.True(Board.selected == other.gameObject);

			// Zoomed out, a tap in the corner has no free tile within reach: nothing happens.
			host.Run("pinch 0.5");
			var corner = new Vector2(Screen.width - 2f, 2f);
			Assert.All(host.Tiles, t => Assert.True(Distance(corner, t) > Radius));
			screen = Tap(corner);
			Assert.True(Board.selected == other.gameObject);
			Assert.DoesNotContain("sound:", screen);
			AssertNoException();
		}

		[Theory]
		[InlineData(480, 320, 160f, false)] // a 3.6" phone 480 points wide: normal screen
		[InlineData(800, 480, 160f, true)]  // a phone wider than 480 points: large screen
		[InlineData(480, 320, 60f, true)]   // a 9.6" screen: tablet
		public void TimeBar_IsShownOnTabletsAndScreensWiderThan480Points(int width, int height, float dpi, bool shown)
		{
			Enter(new HostSettings { Width = width, Height = height, Dpi = dpi });
			Assert.Equal(shown, Drawn("ProgressBar") != null);
		}

		[Fact]
		public void Hud_ShowsControlsTimeAndScore_HidesWhenTheBoardIsCleared_AndTheTimeBarMarksTheBestTime()
		{
			Enter(new HostSettings { Dpi = 60 });
			string screen = host.Run("wait 64");
			Assert.Contains("buttons: [GamePlayBackButton] [ShuffleButton] [3] [UndoButton (disabled)]", screen);
			Assert.Contains("labels: \"" + Board.possibleMoves + "\" \"01:05\" \"0\"", screen);
			// The bar's fill is the time left of 480 s; no best time yet, so no marker.
			Assert.Equal((480f - 65f) / 480f, Drawn("ProgressBarForeground").ScreenRect.height / Drawn("ProgressBarBackground").ScreenRect.height, 2);
			Assert.Null(Drawn("ProfilePlaceholder"));

			for (int i = 0; i < 40 && host.Tiles.Count > 2; i++)
			{
				if (FirstFreePair() == null)
				{
					host.Run("press ShuffleButton");
					continue;
				}
				MatchFirstFreePair();
			}
			// The last pair, frame by frame: the last pass drawn on the cleared board has no HUD.
			tile[] last = FirstFreePair();
			Tap(last[0]);
			Vector2 centre = Centre(last[1]);
			Engine.Click(centre);
			Engine.Tap(new Vector2(centre.x, Screen.height - centre.y));
			for (int i = 0; i < 30 && Engine.LoadedScene == "GamePlay"; i++)
			{
				Engine.Frame();
			}
			Assert.Equal("GameClear", Engine.LoadedScene);
			Assert.Null(Drawn("GamePlayBackButton"));
			Assert.Null(Drawn("ProgressBar"));

			host.Run("wait 5");
			host.Run("back"); // closes the interstitial
			host.Run("back");
			host.Run("press 1");
			float best = Object.FindObjectOfType<MahjongContextBase>().GameManager.CampaignManager.CurrentCampaign.CurrentLevel.BestTime.Value;
			UnityEngine.Rect bar = Drawn("ProgressBarBackground").ScreenRect, marker = Drawn("ProfilePlaceholder").ScreenRect;
			Assert.Equal(bar.y + bar.height * best / 480f, marker.y + marker.height / 2f, 0);
			AssertNoException();
		}

		[Fact]
		public void Clock_PastAnHour_ShowsTotalMinutes()
		{
			Enter();
			// No time limit ends a level: the game's own clock is moved an hour on.
			Adapter.TimeController.AddElapsedTimeInSeconds(3600f);
			Assert.Contains("\"60:02\"", host.Run("wait 1"));
		}

		[Fact]
		public void Hint_MarksTheFirstFreePair_AndMatchingItUsesAHint_UntilNoneAreLeft()
		{
			Enter();
			for (int left = 3; left > 0; left--)
			{
				tile[] expected = FirstFreePair();
				string screen = host.Run("press " + left);
				Assert.Contains("[" + left + " (disabled)]", screen);
				Assert.Equal(expected, host.Tiles.Where(t => Board.IsHintTile(t.gameObject)));

				Tap(expected[0]);
				screen = Tap(expected[1]);
				Assert.Contains("[" + (left - 1) + (left > 1 ? "]" : " (disabled)]"), screen);
				if (left == 3)
				{
					// The ad manager hears of the hint used and asks for an interstitial.
					Assert.Contains("ad: ShowInterstitialAd", screen);
					host.Run("back"); // closes it
				}
			}
			AssertNoException();
		}

		[Fact]
		public void Shuffle_RedealsTheTypesKeepingAFreePair_CostsTwo_AndVibrates_UntilNoneAreLeft()
		{
			Enter();
			MatchFirstFreePair();
			int score = Adapter.Score;

			for (int left = 2; left >= 0; left--)
			{
				List<int> types = host.Tiles.Select(t => t.type).OrderBy(t => t).ToList();
				string screen = host.Run("press ShuffleButton");
				Assert.Contains("sound: shuffle", screen);
				Assert.Contains("vibrate", screen);
				Assert.Equal(types, host.Tiles.Select(t => t.type).OrderBy(t => t));
				Assert.NotNull(FirstFreePair());
				score = Math.Max(0, score - 2);
				Assert.Equal(score, Adapter.Score);
				Assert.Equal(left, Adapter.Shuffles);
				Assert.Contains(left > 0 ? "[ShuffleButton]" : "[ShuffleButton (disabled)]", screen);
			}
			AssertNoException();
		}

		[Fact]
		public void NoMoveLeft_ShuffleFlashes_HintIsOff_AndTheShuffleCostsNothingAndShakesTheCamera()
		{
			Enter();
			MatchFirstFreePair();
			// Types dealt in pairs so that every free tile's partner is blocked.
			List<tile> free = host.Tiles.Where(t => t.free).ToList(), blocked = host.Tiles.Where(t => !t.free).ToList();
			for (int i = 0; i < blocked.Count; i++)
			{
				Board.SetTileType(blocked[i].gameObject, i < free.Count ? i : free.Count + (i - free.Count) / 2);
			}
			for (int i = 0; i < free.Count; i++)
			{
				Board.SetTileType(free[i].gameObject, i);
			}

			string screen = host.Run("wait 1");
			Assert.Contains("labels: \"0\"", screen);
			Assert.Contains("[3 (disabled)]", screen);
			float alpha = Drawn("ShuffleButton").Alpha;
			Engine.Frame();
			Assert.True(alpha < 1f && Drawn("ShuffleButton").Alpha != alpha);

			// The camera shakes: a shake tween runs on the gameplay camera for half a second.
			Assert.Null(HostGame.Press("ShuffleButton"));
			Engine.Frames(2);
			Assert.NotNull(GameCamera.GetComponent<iTween>());
			screen = host.Run("wait 1");
			Assert.Equal(5, Adapter.Score);
			Assert.NotNull(FirstFreePair());
			Assert.Equal(1f, Drawn("ShuffleButton").Alpha);
			Assert.Contains("[3]", screen);
			AssertNoException();
		}

		[Fact]
		public void Undo_PutsThePairBack_TakesItsPointsAndTwoNeverBelowZero_AndRefitsToTheBoard()
		{
			Enter();
			Vector3 position = GameCamera.transform.position;
			float size = GameCamera.orthographicSize;
			MatchFirstFreePair();
			int firstScore = Adapter.Score;
			tile[] pair = FirstFreePair();
			var put = pair.Select(t => new { t.type, t.transform.position }).ToList();
			Assert.Contains("[UndoButton]", MatchFirstFreePair());

			string screen = host.Run("press UndoButton");
			Assert.Contains("sound: Undo", screen);
			foreach (var was in put)
			{
				Assert.Single(host.Tiles, t => t.type == was.type && Same(t.transform.position, was.position));
			}
			Assert.Equal(firstScore - 2, Adapter.Score);

			screen = host.Run("press UndoButton");
			Assert.Equal(0, Adapter.Score);
			Assert.Contains("[UndoButton (disabled)]", screen);
			// The whole board is back, so the refit is the deal's fit (the tiles put back count where they are).
			Assert.True(Same(GameCamera.transform.position, position));
			Assert.Equal(size, GameCamera.orthographicSize, 3);
			AssertNoException();
		}

		[Fact]
		public void Pinch_ZoomsTheCameraWithinLimits_AndThePlayersZoomIsKeptAfterAMatch()
		{
			Enter();
			float fitted = GameCamera.orthographicSize;
			host.Run("pinch 1.5");
			Assert.Equal(fitted / 1.5f, GameCamera.orthographicSize, 3);
			Assert.True(GameCamera.GetComponent<OrthographicZoomManager>().HasCustomZoom);
			Assert.True(Board.selected == null);

			MatchFirstFreePair();
			Assert.Equal(fitted / 1.5f, GameCamera.orthographicSize, 3);

			// In up to 3 times and out up to 1.5 times the size fitted when the player first pinched.
			host.Run("pinch 10");
			Assert.Equal(fitted / 3f, GameCamera.orthographicSize, 3);
			host.Run("pinch 0.05");
			Assert.Equal(fitted * 1.5f, GameCamera.orthographicSize, 3);
			AssertNoException();
		}

		[Fact]
		public void Back_AsksToLeave_PausesAndBlocksTaps_NoResumes_YesAbandonsToCampaign()
		{
			Enter();
			string screen = host.Run("press GamePlayBackButton");
			Assert.Contains("modal: YesNoModalWindowDrawer", screen);
			Assert.Contains("sound: MenuSelected", screen);
			Assert.Equal(0f, Time.timeScale);
			string time = Engine.Gui.First(item => item.Style == "InGameTimeStatus").Text;

			screen = Tap(host.Tiles.First(t => t.free));
			Assert.True(Board.selected == null);
			Assert.DoesNotContain("sound: selection", screen);
			host.Run("wait 2");
			Assert.Equal(time, Engine.Gui.First(item => item.Style == "InGameTimeStatus").Text);

			screen = host.Run("press No");
			Assert.Contains("modal: none", screen);
			Assert.Equal(1f, Time.timeScale);

			screen = host.Run("back");
			Assert.Contains("modal: YesNoModalWindowDrawer", screen);
			Assert.Equal(0f, Time.timeScale);
			screen = host.Run("press Yes");
			Assert.Equal("Campaign", Engine.LoadedScene);
			Assert.Contains("flurry: event GameAbandon", screen);
			Assert.Contains("ad: ShowInterstitialAd", screen);
			host.Run("back"); // closes it
			Assert.Equal(1f, Time.timeScale);
			AssertNoException();
		}
	}
}
