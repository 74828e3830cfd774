using System;
using UnityEngine;

namespace QuaneLio.Common.Device
{
    /// <summary>
    /// Scale of the UI art (1x, 2x or 4x) for the screen: how many times the 480x320 base layout
    /// fits into the screen's longer and shorter sides, rounded down to 1, 2 or 4.
    /// </summary>
    public class UIScaleFactor
    {
        private const float baseLongSide = 480f;
        private const float baseShortSide = 320f;

        public int ScaleFactor
        {
            get
            {
                float longSide = Math.Max(Screen.width, Screen.height);
                float shortSide = Math.Min(Screen.width, Screen.height);
                float fit = Math.Min(longSide / baseLongSide, shortSide / baseShortSide);

                if (fit >= 4f)
                {
                    return 4;
                }
                if (fit >= 2f)
                {
                    return 2;
                }
                return 1;
            }
        }
    }
}
