using System.Linq;
using UnityStandIn;
using Xunit;

namespace Tests
{
	/// <summary>Board rules (game, tile) that the job tests do not reach (deal limits, freedom, flowers and seasons, blocked taps, the last two tiles).</summary>
	public class BoardTests
	{
		// A row of five (ends free, middle three blocked), then three lone tiles.
		static BoardScene RowAndSingles()
		{
			return BoardScene.Load(3, (0, 0, 0), (2, 0, 0), (4, 0, 0), (6, 0, 0), (8, 0, 0), (0, 4, 0), (4, 4, 0), (8, 4, 0));
		}

		[Fact]
		public void Deal_PairsTypesWithinLimits_AndSilentShuffleLeavesAFreePair()
		{
			var cells = Enumerable.Range(0, 64).Select(i => (i % 8 * 2, i / 8 * 2, 0)).ToArray();
			BoardScene board = BoardScene.Load(3, cells);

			foreach (var count in BoardScene.TypeCounts(board.Tiles))
			{
				Assert.True(count.Value % 2 == 0, "type " + count.Key + " dealt an odd number of times");
				Assert.True(count.Value <= (count.Key <= 33 ? 4 : 2), "type " + count.Key + " dealt too often");
			}
			Assert.Equal(2, board.Game.shuffles);
			Assert.True(board.Game.possibleMoves >= 1);
		}

		[Fact]
		public void TileFreedom_FollowsFloorsAndSides()
		{
			BoardScene board = BoardScene.Load(3,
				(0, 0, 0), (2, 0, 0), (4, 0, 0), (10, 0, 0), // row: free, blocked, free; a lone tile
				(0, 4, 0), (0, 4, 1),                        // a tile under another
				(0, 8, 0), (2, 8, 0), (1, 8, 1),             // two tiles half covered by one above
				(0, 12, 0), (2, 13, 0), (4, 14, 0),          // neighbours half a row up and down
				(0, 18, 0), (2, 19, 0));                     // one neighbour half a row down
			bool[] expected = { true, false, true, true, false, true, false, false, true, true, false, true, true, true };

			Assert.Equal(expected, board.Tiles.Select(t => t.free).ToArray());
		}

		[Theory]
		[InlineData(34, 37, true)]
		[InlineData(38, 41, true)]
		[InlineData(34, 38, false)]
		public void SecondTile_MatchesAnyFlowerOrAnySeason_ElseMovesSelection(int first, int second, bool match)
		{
			BoardScene board = RowAndSingles();
			board.SetTypes(0, 1, 2, 6, 7, first, second, 8);
			tile a = board.Tiles[5], b = board.Tiles[6];

			a.OnFinger();
			b.OnFinger();
			Engine.Frame();

			if (match)
			{
				Assert.Equal(new[] { b, a }, board.Events.Matches.Single());
				Assert.Equal("clearTile", BoardScene.LastSound());
				Assert.True(board.Game.selected == null);
				Assert.Equal(6, board.Game.RemainingTiles().Length);
			}
			else
			{
				Assert.Empty(board.Events.Matches);
				Assert.True(board.Game.selected == b.gameObject);
			}
		}

		[Fact]
		public void BlockedTile_SelectsItsFreeNeighbour_OrPlaysTheErrorSound()
		{
			BoardScene board = RowAndSingles();

			board.Tiles[1].OnFinger();
			Assert.True(board.Game.selected == board.Tiles[0].gameObject);

			board.Game.selected = null;
			board.Tiles[2].OnFinger();
			Assert.Equal("selectionError", BoardScene.LastSound());
			Assert.True(board.Game.selected == null);
		}

		[Fact]
		public void TwoTilesLeft_OneBlocked_IsMovedInsteadOfGameOver()
		{
			BoardScene board = BoardScene.Load(3, (0, 0, 0), (0, 0, 1));
			tile bottom = board.Tiles[0];

			Assert.Equal(BoardScene.Size.x, bottom.transform.position.x, 3);
			Engine.Frame();

			Assert.True(bottom.free);
			Assert.DoesNotContain("over", board.Events.Names);
			Assert.False(board.Game.gameOver);
		}
	}
}
