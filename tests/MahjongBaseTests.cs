using System.Collections.Generic;
using System.Linq;
using Host;
using QuaneLio.Common.Campaigns;
using QuaneLio.Common.Campaigns.Model;
using QuaneLio.Common.Stats;
using QuaneLio.Common.UI.Impl;
using QuaneLio.Games.CasualMahjong.Context;
using QuaneLio.Games.CasualMahjong.Game;
using QuaneLio.MahjongBase.Audio;
using QuaneLio.MahjongBase.BoardLayout;
using QuaneLio.MahjongBase.BoardLayout.Models;
using QuaneLio.MahjongBase.Models;
using QuaneLio.MahjongBase.Sound;
using UnityEngine;
using UnityStandIn;
using Xunit;

namespace Tests
{
	/// <summary>MahjongBase rules the job tests do not reach: match bonuses and undo through the adapter, layouts.</summary>
	public class MahjongBaseTests
	{
		// Filler types after the two pairs: no two alike, so tiles stay on the board and it never clears.
		const int Man2 = 10, Pin2 = 19, DragonRed = 32, Season3 = 40;

		[Theory]
		[InlineData(3, 20, 5)]   // another family: base only
		[InlineData(3, 5, 10)]   // same family (bamboos): +5
		[InlineData(3, 3, 15)]   // same type: +5 +5
		[InlineData(27, 28, 20)] // family 4, same family: doubled
		[InlineData(27, 27, 30)] // family 4, same type: doubled after both bonuses
		public void Match_ScoresFive_PlusBonusesAgainstThePreviousMatch(int first, int second, int secondScore)
		{
			AdapterBoard board = AdapterBoard.Load(first, first, second, second, Man2, Pin2, DragonRed, Season3);

			board.Match(board.Tiles[0], board.Tiles[1]);
			Assert.Equal(5, board.Adapter.Score);

			board.Match(board.Tiles[2], board.Tiles[3]);
			Assert.Equal(5 + secondScore, board.Adapter.Score);
		}

		[Fact]
		public void AfterUndo_TheRestoredPairScoresAgainstTheMatchBelow()
		{
			AdapterBoard board = AdapterBoard.Load(3, 3, 20, 20, Man2, Pin2, DragonRed, Season3);
			board.Match(board.Tiles[0], board.Tiles[1]);
			board.Match(board.Tiles[2], board.Tiles[3]);
			board.Undo();
			Assert.Equal(3, board.Adapter.Score);

			tile[] restored = board.Adapter.RemainingTiles.Where(t => t.type == 20).ToArray();
			board.Match(restored[0], restored[1]);

			// 5 against the type-3 match left on the stack, not 15 against the undone type-20 one.
			Assert.Equal(8, board.Adapter.Score);
		}

		[Fact]
		public void LevelLayouts_ParseToTheLevelsTileCounts_AndTurtleHasItsFloorsAndPositions()
		{
			GameLayoutManager layouts = ContextScene.Load();
			CampaignManager campaigns = Object.FindObjectOfType<CasualMahjongContext>().CampaignManager;
			var parsed = new Dictionary<string, Layout>();

			foreach (Campaign campaign in campaigns.Campaigns)
			{
				foreach (Level level in campaign.Levels)
				{
					// As CampaignsGUI and CampaignGUI choose, then as GameplayLoader.LoadLayout reads.
					campaigns.CurrentCampaign = campaign;
					campaign.CurrentLevel = level;
					string name = layouts.CurrentLayoutFilename;
					var asset = (TextAsset)Resources.Load("Layouts/" + name, typeof(TextAsset));
					Assert.True(asset != null, campaign.Name + ": no layout " + name);
					parsed[name] = new LayoutParser().Parse(asset);
					Assert.Equal(level.Tiles, parsed[name].Tiles.Count);
				}
			}

			List<PlaceholderTile> turtle = parsed["Turtle"].Tiles;
			Assert.Equal(new[] { 87, 36, 16, 4, 1 }, Enumerable.Range(0, 5).Select(f => turtle.Count(t => t.Position.z == -f)));
			Assert.Equal(new Vector3(2f, -1f, 0f), turtle.First().Position);     // floor 0, row 2, column 4
			Assert.Equal(new Vector3(7.5f, -4.5f, -4f), turtle.Last().Position); // floor 4, row 9, column 15
		}

		[Theory]
		[InlineData(8, 8)]
		[InlineData(6, null)]
		public void Layout_TileCountNotAMultipleOfFour_GivesNoLayout(int ones, int? tiles)
		{
			Engine.Reset();
			Layout layout = LayoutFactory.TryMakeLayout("00" + new string('1', ones));

			Assert.Equal(tiles, layout == null ? (int?)null : layout.Tiles.Count);
		}
	}

	/// <summary>
	/// The board of BoardScene with the game's own adapter on the "game" object instead of BoardEvents: GameInstance
	/// is the board, the clock is set as GamePlayGUI.Awake does, and the adapter makes the tiles from a tileset as
	/// GameplayLoader does. Lone tiles on one floor, two widths apart, so every tile is free.
	/// </summary>
	sealed class AdapterBoard
	{
		public game Game;
		public CasualMahjongGameAdapter Adapter;
		public tile[] Tiles;

		public static AdapterBoard Load(params int[] types)
		{
			var board = new AdapterBoard();
			Tileset tileset = null;
			Engine.Reset();
			Engine.RegisterScene("GamePlay", () =>
			{
				var go = new GameObject("game");
				go.AddComponent<AudioSource>();
				board.Game = go.AddComponent<game>();
				board.Adapter = go.AddComponent<CasualMahjongGameAdapter>();
				board.Adapter.GameInstance = board.Game;
				board.Game.tilePrefab = TilePrefab.Build(BoardScene.Size);
				board.Game.tiles = Enumerable.Range(0, 42).Select(i => new Sprite { name = "Tile" + i }).ToArray();
				board.Game.shuffles = 3;
				board.Game.hints = 3;
				tileset = new GameObject("Tileset").AddComponent<Tileset>();
				tileset.Prefab = board.Game.tilePrefab;
				tileset.SizeInWorldUnits = BoardScene.Size;
			});
			Engine.LoadScene("GamePlay");
			board.Adapter.SetGameTimeInSeconds(480f);
			board.Tiles = types.Select((type, i) => board.Adapter.InstantiateTile(new PlaceholderTile(new Vector3(i % 4 * 2f, -(i / 4) * 2f, 0f)),
				tileset, new Vector3(i % 4 * 2f * BoardScene.Size.x, -(i / 4) * 2f * BoardScene.Size.y, 0f))).ToArray();
			Engine.Frames(2);
			Assert.DoesNotContain(Engine.Recorded, r => r.Kind == "exception");
			for (int i = 0; i < types.Length; i++)
			{
				board.Game.SetTileType(board.Tiles[i].gameObject, types[i]);
			}
			return board;
		}

		/// <summary>Taps both tiles as TouchHandler does; the match is removed at the end of the frame.</summary>
		public void Match(tile a, tile b)
		{
			a.OnFinger();
			b.OnFinger();
			Engine.Frame();
		}

		/// <summary>As GamePlayGUI's undo button; the restored tiles start and take their places in the next frames.</summary>
		public void Undo()
		{
			Adapter.Undo();
			Engine.Frames(2);
		}
	}

	/// <summary>The persistent context object as a scene holds it, built up to its Awake (no frame runs).</summary>
	static class ContextScene
	{
		public static GameLayoutManager Load()
		{
			GameLayoutManager layouts = null;
			Engine.Reset();
			Engine.RegisterScene("MainMenu", () =>
			{
				var go = new GameObject("CasualMahjongContext");
				go.AddComponent<AudioSource>();
				go.AddComponent<MahjongAudioManager>();
				go.AddComponent<ModalWindowManager>();
				go.AddComponent<GameStatsManager>();
				go.AddComponent<SoundManager>().MenuSelected = new AudioClip { name = "MenuSelected" };
				layouts = go.AddComponent<GameLayoutManager>();
				go.AddComponent<CasualMahjongContext>().GameGUISkin = new GUISkin();
			});
			Engine.LoadScene("MainMenu");
			Assert.DoesNotContain(Engine.Recorded, r => r.Kind == "exception");
			return layouts;
		}
	}
}
