/*
 * Footer drawer that shows an invite-more-friends message with an Invite button and reports a
 * click through InviteButtonPressed; the base class does the layout and calls ButtonPressed.
 */
using QuaneLio.Common.UI.Impl;
using QuaneLio.MahjongBase.Strings;
using QuaneLio.MahjongBase.UIProviders;
using System;
using UnityEngine;

namespace QuaneLio.MahjongBase.Windows
{
    public class FacebookInviteWindowDrawer : GameCompletedFooterWindowDrawerBase
    {
        readonly string message;
        readonly string btText;

        public FacebookInviteWindowDrawer(GUISkin gameGUISkin, GUITextureProvider guiTextureProvider, StringHelper stringHelper, GUIHelper guiHelper)
            : base(gameGUISkin, guiTextureProvider, stringHelper, guiHelper)
        {
            // Both strings are read once here, so later changes in stringHelper do not reach the
            // drawn text.
            message = stringHelper.InviteMoreFriendsToPlay;
            btText = stringHelper.Invite;
        }

        public event EventHandler InviteButtonPressed;

        protected virtual void OnInviteButtonPressed(EventArgs e)
        {
            var handler = InviteButtonPressed;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected override string Message { get { return message; } }

        protected override string ButtonText { get { return btText; } }

        protected override void ButtonPressed()
        {
            // Raised from inside the base Draw call in which the button was clicked.
            OnInviteButtonPressed(EventArgs.Empty);
        }
    }
}
