using UnityEngine;

namespace QuaneLio.Common.UI.Impl
{
    /// <summary>
    /// The frame of a modal window: unscaled size and padding, the scale factor and the style of
    /// the window's background.
    /// </summary>
    public class ModalWindowDrawerBaseStyle
    {
        public ModalWindowDrawerBaseStyle(float width, float height, float scaleFactor, float padding, GUIStyle modalViewStyle)
        {
            Width = width;
            Height = height;
            ScaleFactor = scaleFactor;
            Padding = padding;
            ModalViewStyle = modalViewStyle;
        }

        public float Width { get; private set; }

        public float Height { get; private set; }

        public float ScaleFactor { get; private set; }

        public float Padding { get; private set; }

        public GUIStyle ModalViewStyle { get; private set; }
    }
}
