/*
 * Reads a layout text asset and hands its layout line to LayoutFactory.TryMakeLayout, which
 * returns null for a layout it rejects.
 */
using QuaneLio.MahjongBase.BoardLayout.Models;
using UnityEngine;

namespace QuaneLio.MahjongBase.BoardLayout
{
    public class LayoutParser
    {
        public Layout Parse(TextAsset layout)
        {
            string layoutCharArray = GetLayoutCharArray(layout.text);
            return LayoutFactory.TryMakeLayout(layoutCharArray);
        }

        private string GetLayoutCharArray(string layoutText)
        {
            // Index NumberOfHeaderLines is zero-based, so this is the first line after the header;
            // text with fewer lines throws IndexOutOfRangeException here.
            return layoutText.Split('\n')[LayFileFormat.NumberOfHeaderLines];
        }
    }
}
