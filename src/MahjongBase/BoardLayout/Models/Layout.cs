/*
 * Holds the placeholder tiles of a parsed layout; the list passed in is stored by reference, and
 * null is rejected.
 */
using System;
using System.Collections.Generic;
using QuaneLio.MahjongBase.Models;

namespace QuaneLio.MahjongBase.BoardLayout.Models
{
    public class Layout
    {
        /// <summary>
        /// Evaluates to 1.5625.
        /// </summary>
        public static float SecondsPerTile = 1500f / 960f;

        public readonly List<PlaceholderTile> Tiles;

        public Layout(List<PlaceholderTile> tiles)
        {
            if(tiles == null)
            {
                throw new ArgumentNullException("tiles");
            }

            Tiles = tiles;
        }

        public override string ToString()
        {
            return string.Format("[Layout: Tiles={0}]", 
                                 Tiles.Count);
        }
    }
}
