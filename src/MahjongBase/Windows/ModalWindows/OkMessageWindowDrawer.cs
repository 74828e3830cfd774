/*
 * Shows an OK window whose title and message are fixed by the caller. Drawing and the OK event
 * come from OkWindowDrawerBase.
 */
using QuaneLio.Common.UI.Impl;
using QuaneLio.MahjongBase.Strings;
using UnityEngine;

namespace QuaneLio.MahjongBase.Windows.ModalWindows
{
    public class OkMessageWindowDrawer : OkWindowDrawerBase
    {
        private readonly string message;

        private readonly string title;

        protected override string Title
        {
            get {
                return this.title;
            }
        }

        protected override string Message
        {
            get
            {
                return this.message;
            }
        }

        public OkMessageWindowDrawer(ModalWindowDrawerBaseStyle baseStyle, GUIStyle titleTextStyle, GUIStyle messageTextStyle, GUIStyle btOkStyle, GUIHelper guiHelper, StringHelper stringHelper, string message, string title)
            : base(baseStyle, titleTextStyle, messageTextStyle, btOkStyle, guiHelper, stringHelper)
        {
            this.message = message;
            // A null title is stored as an empty string, so Title never returns null.
            this.title = (title ?? string.Empty);
        }

        /// <summary>
        /// The back button does nothing in this window.
        /// </summary>
        public override void OnBackButtonPressed()
        {
        }
    }
}
