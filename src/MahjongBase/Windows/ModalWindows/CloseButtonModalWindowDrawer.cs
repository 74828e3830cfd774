/*
 * Decorates another modal window drawer with a close button in its top-right corner. The wrapped
 * drawer draws first, then the button on top, and both a click and the back button raise
 * CloseButtonPressed. Size, scale, padding and style are copied from the wrapped drawer, so the
 * base class measures the same window.
 */
using QuaneLio.Common.UI.API;
using QuaneLio.Common.UI.Impl;
using System;
using UnityEngine;

namespace QuaneLio.MahjongBase.Windows.ModalWindows
{
    public class CloseButtonModalWindowDrawer : ModalWindowDrawerBase
    {
        readonly GUIStyle btCloseStyle;
        readonly float btWidth;
        readonly float btHeight;
        readonly IModalWindowDrawer decoratedDrawer;

        Rect? _modalCloseButtonRect;

        public CloseButtonModalWindowDrawer(IModalWindowDrawer decoratedDrawer, GUIStyle btCloseStyle, GUIHelper guiHelper)
            : base(
                decoratedDrawer.Width,
                decoratedDrawer.Height,
                decoratedDrawer.ScaleFactor,
                decoratedDrawer.Padding,
                decoratedDrawer.ModalViewStyle,
                guiHelper)
        {
            if (decoratedDrawer == null)
                throw new ArgumentNullException("decoratedDrawer");
            if (btCloseStyle == null)
                throw new ArgumentNullException("btCloseStyle");

            this.decoratedDrawer = decoratedDrawer;
            this.btCloseStyle = btCloseStyle;

            var btCloseTexture = btCloseStyle.normal.background;
            // The button is drawn at its background texture's size, not scaled by ScaleFactor.
            btWidth = btCloseTexture.width;
            btHeight = btCloseTexture.height;
        }

        public event EventHandler CloseButtonPressed;

        protected virtual void OnCloseButtonPressed(EventArgs e)
        {
            var handler = CloseButtonPressed;
            if (handler != null)
                handler(this, e);
        }

        public override void Draw(GameObject target)
        {
            decoratedDrawer.Draw(target);

            var closeButtonRect = ModalCloseButtonRect();
            if (GUIHelper.Button(closeButtonRect, string.Empty, btCloseStyle))
                OnCloseButtonPressed(EventArgs.Empty);
        }

        /// <summary>
        /// The back button closes exactly as a click would.
        /// </summary>
        public override void OnBackButtonPressed()
        {
            OnCloseButtonPressed(EventArgs.Empty);
        }

        /// <summary>
        /// Computed once and cached, so later changes to Width, ScaleFactor or Padding do not move
        /// the button. With Width 400, ScaleFactor 1.5, Padding 10 and a 64-px button: x = 600 - 64
        /// - 15 = 521, y = 15.
        /// </summary>
        Rect ModalCloseButtonRect()
        {
            if (_modalCloseButtonRect == null)
            {
                float width = btWidth,
                    height = btHeight,
                    x = Width * ScaleFactor - width - Padding * ScaleFactor,
                    y = Padding * ScaleFactor;

                _modalCloseButtonRect = new Rect(x, y, width, height);
            }
            return _modalCloseButtonRect.Value;
        }
    }
}
