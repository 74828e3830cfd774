/*
 * Footer drawer that asks the player to log in to Facebook to see friends' progress and reports a
 * click on its Log In button through LoginButtonPressed; the base class does the layout.
 */
using QuaneLio.Common.UI.Impl;
using QuaneLio.MahjongBase.Strings;
using QuaneLio.MahjongBase.UIProviders;
using System;
using UnityEngine;

namespace QuaneLio.MahjongBase.Windows
{
    public class FacebookLoginWindowDrawer : GameCompletedFooterWindowDrawerBase
    {
        readonly string message;
        readonly string btText;

        public FacebookLoginWindowDrawer(GUISkin gameGUISkin, GUITextureProvider guiTextureProvider, StringHelper stringHelper, GUIHelper guiHelper)
            : base(gameGUISkin, guiTextureProvider, stringHelper, guiHelper)
        {
            // Both strings are read once here, so later changes in stringHelper do not reach the
            // drawn text.
            message = stringHelper.LoginOnFacebookAndSeeHowYourFriendsAreDoing;
            btText = stringHelper.LogIn;
        }

        public event EventHandler LoginButtonPressed;

        protected virtual void OnLoginButtonPressed(EventArgs e)
        {
            var handler = LoginButtonPressed;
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
            OnLoginButtonPressed(EventArgs.Empty);
        }
    }
}
