/*
 * Turns a layout string into a Layout of placeholder tiles. Each '1' character becomes a tile
 * whose position comes from the character's index, split into floor, row and column by the
 * LayFileFormat counts. MakeLayout builds and validates the list and throws on bad input.
 * TryMakeLayout wraps it, logs the two exception types it expects and returns null for them
 * instead of throwing. The only validation is that the tile count is a multiple of four.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using QuaneLio.MahjongBase.Models;
using QuaneLio.MahjongBase.BoardLayout.Models;
using UnityEngine;

namespace QuaneLio.MahjongBase.BoardLayout
{
    public static class LayoutFactory
    {
        /// <summary>
        /// Returns null rather than throwing when the string is null or the tile count fails
        /// validation; any other exception type still reaches the caller.
        /// </summary>
        public static Layout TryMakeLayout(string layoutCharArray)
        {
            Layout layout = null;
            try
            {
                layout = MakeLayout(layoutCharArray);
            }
            catch(ArgumentNullException e)
            {
                LogException(e);
            }
            catch(InvalidOperationException e)
            {
                LogException(e);
            }

            return layout;
        }

        private static Layout MakeLayout(string layoutCharArray)
        {
            if(layoutCharArray == null)
            {
                throw new ArgumentNullException("layoutCharArray");
            }

            var tiles = new List<PlaceholderTile>();

            int i = 0;
            // i counts every character, not just tiles, so a character's index alone fixes its
            // floor, row and column; characters other than '1' only advance it.
            foreach(char c in layoutCharArray)
            {
                if(c == '1')
                {
                    var tile = MakeTile(i);
                    tiles.Add(tile);
                }

                i++;
            }

            if(!ValidateTiles(tiles))
            {
                throw new InvalidOperationException("Invalid layout loaded.");
            }
            return new Layout(tiles);
        }

        private static PlaceholderTile MakeTile(int layoutCharPosition)
        {
            Vector3 tilePosition = GetTilePosition(layoutCharPosition);
            return new PlaceholderTile(tilePosition);
        }

        private static Vector3 GetTilePosition(int layoutCharPosition)
        {
            // The index splits as floor = index / chars-per-floor, row = remainder /
            // chars-per-line, and column = what is left. Floors are negated, so later floors get a
            // lower z. Rows and columns step by half a unit: column 3, row 2 on floor 1 gives
            // (1.5, -1, -1).
            int tileZ = -Mathf.FloorToInt(layoutCharPosition / LayFileFormat.NumberOfCharsPerFloor);
            int tileRow = Mathf.FloorToInt(layoutCharPosition - LayFileFormat.NumberOfCharsPerFloor * -tileZ) / LayFileFormat.NumberOfCharsPerLine;
            int tileColumn = Mathf.FloorToInt(layoutCharPosition - LayFileFormat.NumberOfCharsPerFloor * -tileZ - LayFileFormat.NumberOfCharsPerLine * tileRow);
            float tileSizeInXYPlane = 0.5f;
            return new Vector3(tileColumn * tileSizeInXYPlane,
                               -tileRow * tileSizeInXYPlane,
                               tileZ);
        }

        private static bool ValidateTiles(ICollection<PlaceholderTile> layoutTiles)
        {
            // The count must be a multiple of four: 144 passes, 143 fails, and zero tiles also
            // passes.
            return IsDivisible(layoutTiles.Count, 4);
        }

        public static bool IsDivisible(int x, int n)
        {
            return x % n == 0;
        }

        private static void LogException(Exception ex)
        {
            UnityEngine.Debug.Log(ex.Message);
            UnityEngine.Debug.Log(ex.StackTrace);
        }
    }
}
