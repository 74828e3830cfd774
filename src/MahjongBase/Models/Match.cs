/*
 * Pairs two tiles, the one already selected and the new selection. Both must be non-null, and the
 * readonly fields keep the pair fixed after construction.
 */
using System;
using UnityEngine;

namespace QuaneLio.MahjongBase.Models
{
    public class Match
    {
        public readonly tile Selected;
        public readonly tile Selection;

        public Match(tile selected, tile selection)
        {
            if(selected == null)
            {
                throw new ArgumentNullException("selected");
            }
            if(selection == null)
            {
                throw new ArgumentNullException("selection");
            }

            Selected = selected;
            Selection = selection;
        }
    }
}
