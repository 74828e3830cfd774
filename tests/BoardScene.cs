using System.Collections.Generic;
using System.Linq;
using Host;
using UnityEngine;
using UnityStandIn;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Stands where the game's adapter stands (on the "game" object) and notes what game sends it; matched
	/// tiles are destroyed like the adapter's match command does.
	/// </summary>
	public class BoardEvents : MonoBehaviour
	{
		public readonly List<string> Names = new List<string>();
		public readonly List<tile[]> Matches = new List<tile[]>();

		void OnTilesMatchedDelegate(tile[] tiles)
		{
			Names.Add("matched");
			Matches.Add(tiles);
			GetComponent<game>().DestroyMatched(tiles[1], tiles[0]);
		}

		void OnGameStartDelegate() { Names.Add("start"); }
		void OnGameClearDelegate() { Names.Add("clear"); }
		void OnGameOverDelegate() { Names.Add("over"); }
		void OnHintUsedDelegate() { Names.Add("hint"); }
	}

	/// <summary>A small board set up like the GamePlay scene: a "game" object, then tiles from the tile prefab.</summary>
	public class BoardScene
	{
		public static readonly Vector3 Size = new Vector3(1f, 1.25f, 0.5f);
		static readonly Vector2 Perspective = new Vector2(0.05f, -0.05f);
		const float DeltaZPerLine = 0.1f;

		public game Game;
		public BoardEvents Events;
		public tile[] Tiles;

		/// <summary>Cells are layout cells (column, row, floor); a tile covers 2x2 cells. Runs the first two frames.</summary>
		public static BoardScene Load(int shuffles, params (int col, int row, int floor)[] cells)
		{
			var scene = new BoardScene();
			Engine.Reset();
			Engine.RegisterScene("Board", () =>
			{
				var go = new GameObject("game");
				go.AddComponent<AudioSource>();
				scene.Game = go.AddComponent<game>();
				scene.Events = go.AddComponent<BoardEvents>();
				scene.Game.tilePrefab = TilePrefab.Build(Size);
				scene.Game.tiles = Enumerable.Range(0, 42).Select(i => new Sprite { name = "Tile" + i }).ToArray();
				scene.Game.tilesShadow = new Sprite { name = "Shadow" };
				scene.Game.selection = new AudioClip { name = "selection" };
				scene.Game.clearTile = new AudioClip { name = "clearTile" };
				scene.Game.selectionError = new AudioClip { name = "selectionError" };
				scene.Game.shuffle = new AudioClip { name = "shuffle" };
				scene.Game.shuffles = shuffles;
				scene.Game.hints = 3;
			});
			Engine.LoadScene("Board");
			// As GameplayLoader.Start and GameAdapterBase.InstantiateTile do, before game.Start deals.
			scene.Tiles = cells.Select(cell =>
			{
				var position = new Vector3(cell.col * 0.5f * Size.x - cell.floor * Perspective.x,
					-cell.row * 0.5f * Size.y - cell.floor * Perspective.y,
					-cell.floor * Size.z - cell.row * 0.5f * DeltaZPerLine);
				var t = ((GameObject)Object.Instantiate(scene.Game.tilePrefab, position, Quaternion.identity)).GetComponent<tile>();
				t.size = Size;
				t.shadowRenderer.sprite = scene.Game.tilesShadow;
				return t;
			}).ToArray();
			Engine.Frames(2);
			Assert.DoesNotContain(Engine.Recorded, r => r.Kind == "exception");
			return scene;
		}

		public void SetTypes(params int[] types)
		{
			for (int i = 0; i < types.Length; i++)
			{
				Game.SetTileType(Tiles[i].gameObject, types[i]);
			}
		}

		public static string LastSound() { return Engine.Recorded.Last(r => r.Kind == "sound").Detail; }

		public static Dictionary<int, int> TypeCounts(IEnumerable<tile> tiles)
		{
			return tiles.GroupBy(t => t.type).ToDictionary(g => g.Key, g => g.Count());
		}
	}
}
