using QuaneLio.Common.UI.Impl;
using QuaneLio.MahjongBase.Strings;
using UnityEngine;

namespace QuaneLio.MahjongBase.Windows.ModalWindows
{
    /// <summary>
    /// OK window shown after a successful social login. The layout and the OkButtonPressed event
    /// come from OkWindowDrawerBase; this class supplies only the title and message.
    /// </summary>
    public class FacebookLoginSuccessWindowDrawer : OkWindowDrawerBase
    {
        public FacebookLoginSuccessWindowDrawer(ModalWindowDrawerBaseStyle baseStyle, StringHelper stringHelper,
                                                GUIStyle titleTextStyle, GUIStyle messageTextStyle, GUIStyle btOkStyle, GUIHelper guiHelper)
            : base(baseStyle, titleTextStyle, messageTextStyle, btOkStyle, guiHelper, stringHelper)
        {
        }

        protected override string Title { get { return StringHelper.Success; } }
        protected override string Message { get { return StringHelper.SuccessfullyConnectedToFacebook; } }

        /// <summary>
        /// The back button is ignored; only OK closes the window.
        /// </summary>
        public override void OnBackButtonPressed()
        {
        }
    }
}
