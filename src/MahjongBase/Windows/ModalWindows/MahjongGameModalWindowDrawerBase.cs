/*
 * Shared base for mahjong modal window drawers: it places a fixed-size title box and makes the
 * back button do nothing.
 */
using UnityEngine;
using QuaneLio.Common;
using QuaneLio.Common.UI;
using QuaneLio.Common.UI.Impl;

namespace QuaneLio.MahjongBase.Windows.ModalWindows
{
	public abstract class MahjongGameModalWindowDrawerBase : ModalWindowDrawerBase
	{
		protected MahjongGameModalWindowDrawerBase(ModalWindowDrawerBaseStyle baseStyle, GUIHelper guiHelper)
			: base(baseStyle, guiHelper)
		{
		}
		
		protected virtual Rect TitleRect()
		{
			float titleWidth = 240f * ScaleFactor;
			float titleHeight = 40f * ScaleFactor;
			// Centres the box horizontally, e.g. Width 400 at scale 1 gives 200 - 120 = 80.
			float titleX = Width * ScaleFactor * 0.5f - titleWidth/2;
			float titleY = Padding * ScaleFactor;
			
			return new Rect(titleX, titleY, titleWidth, titleHeight);
		}

		/// <summary>
		/// The empty body and lack of a base call leave the back button with no effect.
		/// </summary>
		public override void OnBackButtonPressed()
		{
		}
	}
}
