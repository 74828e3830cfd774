/*
 * Shows a retry window after the leaderboard fails to load. It only supplies the title and message
 * strings, and the retry base draws them and raises its retry event.
 */
using QuaneLio.Common.UI.Impl;
using QuaneLio.MahjongBase.Strings;
using UnityEngine;

namespace QuaneLio.MahjongBase.Windows.ModalWindows
{
    public class LeaderboardLoadingFailureWindowDrawer : RetryWindowDrawerBase
    {
        protected override string Title
        {
            get
            {
                return this.StringHelper.Failed;
            }
        }

        protected override string Message
        {
            get
            {
                return this.StringHelper.UnableToLoadLeaderboard;
            }
        }

        public LeaderboardLoadingFailureWindowDrawer(ModalWindowDrawerBaseStyle baseStyle, StringHelper stringHelper, GUIStyle titleTextStyle, GUIStyle messageTextStyle, GUIStyle btRetryStyle, GUIHelper guiHelper)
            : base(baseStyle, stringHelper, titleTextStyle, messageTextStyle, btRetryStyle, guiHelper)
        {
        }

        /// <summary>
        /// The back button does nothing in this window.
        /// </summary>
        public override void OnBackButtonPressed()
        {
        }
    }
}
