using QuaneLio.Common.UI.API;
using UnityEngine;

namespace QuaneLio.Common.UI.Impl
{
    /// <summary>
    /// Base of the modal window drawers: keeps the frame values and the GUI helper. Draw works in
    /// window coordinates (0, 0 is the window's top-left corner; the window is Width * ScaleFactor
    /// by Height * ScaleFactor).
    /// </summary>
    public abstract class ModalWindowDrawerBase : IModalWindowDrawer
    {
        protected ModalWindowDrawerBase(ModalWindowDrawerBaseStyle baseStyle, GUIHelper guiHelper)
            : this(baseStyle.Width, baseStyle.Height, baseStyle.ScaleFactor, baseStyle.Padding, baseStyle.ModalViewStyle, guiHelper)
        {
        }

        protected ModalWindowDrawerBase(float width, float height, float scaleFactor, float padding, GUIStyle modalViewStyle, GUIHelper guiHelper)
        {
            Width = width;
            Height = height;
            ScaleFactor = scaleFactor;
            Padding = padding;
            ModalViewStyle = modalViewStyle;
            GUIHelper = guiHelper;
        }

        public abstract void Draw(GameObject target);

        public abstract void OnBackButtonPressed();

        /// <summary>
        /// Runs each frame while the window is on screen; nothing by default.
        /// </summary>
        public virtual void Update()
        {
        }

        public float Width { get; private set; }

        public float Height { get; private set; }

        public float ScaleFactor { get; private set; }

        public float Padding { get; private set; }

        public GUIStyle ModalViewStyle { get; private set; }

        protected GUIHelper GUIHelper { get; private set; }
    }
}
