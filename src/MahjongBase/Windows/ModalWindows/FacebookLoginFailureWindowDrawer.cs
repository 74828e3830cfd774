/*
 * Supplies the failure title and the Facebook connection message to the retry window base, and
 * ignores the back button.
 */
using QuaneLio.Common.UI.Impl;
using QuaneLio.MahjongBase.Strings;
using UnityEngine;

namespace QuaneLio.MahjongBase.Windows.ModalWindows
{
    public class FacebookLoginFailureWindowDrawer : RetryWindowDrawerBase
    {
        public FacebookLoginFailureWindowDrawer(ModalWindowDrawerBaseStyle baseStyle, StringHelper stringHelper,
                                                GUIStyle titleTextStyle, GUIStyle messageTextStyle, GUIStyle btRetryStyle, GUIHelper guiHelper)
            : base(baseStyle, stringHelper, titleTextStyle, messageTextStyle, btRetryStyle, guiHelper)
        {
        }

        protected override string Title { get {return StringHelper.Failed; } }
        protected override string Message{get{return StringHelper.UnableToConnectToFacebook;}}

        /// <summary>
        /// Pressing back leaves the window open.
        /// </summary>
        public override void OnBackButtonPressed()
        {
        }
    }
}
