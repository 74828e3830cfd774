/*
 * Shows a message and a Facebook login button in a modal window, and raises `LoginButtonPressed`
 * when the button is clicked. The button's size comes from its style's background texture. The
 * message area scales with the window.
 */
using System;
using QuaneLio.Common.UI.Impl;
using UnityEngine;

namespace QuaneLio.MahjongBase.Windows.ModalWindows
{
    public class FacebookLoginReminderWindowDrawer : ModalWindowDrawerBase
    {
        public event EventHandler LoginButtonPressed;

        private readonly string message;
        private readonly string btFacebookTitle;
        private readonly GUIStyle messageTextStyle;
        private readonly GUIStyle btFacebookStyle;
        /// <summary>
        /// Taken from the style's normal background texture, so that texture must be set when the
        /// drawer is built. These sizes are not multiplied by `ScaleFactor`.
        /// </summary>
        private readonly int btWidth;
        private readonly int btHeight;

        public FacebookLoginReminderWindowDrawer(ModalWindowDrawerBaseStyle baseStyle, string message, GUIStyle messageTextStyle, string btFacebookTitle, GUIStyle btFacebookStyle, GUIHelper guiHelper) 
            : base(baseStyle, guiHelper)
        {
            if (messageTextStyle == null)
            {
                throw new ArgumentNullException("messageTextStyle");
            }

            if (btFacebookStyle == null)
            {
                throw new ArgumentNullException("btFacebookStyle");
            }

            this.message = message;
            this.messageTextStyle = messageTextStyle;
            this.btFacebookTitle = btFacebookTitle;
            this.btFacebookStyle = btFacebookStyle;
            btWidth = btFacebookStyle.normal.background.width;
            btHeight = btFacebookStyle.normal.background.height; 
        }

        /// <summary>
        /// The handler is copied to a local first so that an unsubscribe between the null check and
        /// the call cannot leave it null.
        /// </summary>
        protected virtual void OnLoginButtonPressed(EventArgs e)
        {
            EventHandler handler = LoginButtonPressed;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        public override void Draw(GameObject target)
        {
            // The message spans the scaled width minus padding on both sides and 40% of the
            // height, centred at 45% of the height.
            float textWidth = Width * ScaleFactor - 2 * Padding * ScaleFactor;
            float textHeight = 0.4f * Height * ScaleFactor;
            float x = Width * ScaleFactor * 0.5f - textWidth * 0.5f;
            float y = Height * ScaleFactor * 0.45f - textHeight * 0.5f;
            var msgRect = new Rect(x, y, textWidth, textHeight);
            GUI.Label(msgRect, message, messageTextStyle);

            // The button uses its texture's unscaled size and is centred at 78% of the height.
            textWidth = btWidth;
            textHeight = btHeight;
            x = Width * ScaleFactor * 0.5f - textWidth * 0.5f;
            y = Height * ScaleFactor * 0.78f - textHeight * 0.5f;
            var btRect = new Rect(x, y, textWidth, textHeight);

            if(GUIHelper.Button(btRect, btFacebookTitle, btFacebookStyle))
            {
                OnLoginButtonPressed (EventArgs.Empty);
            }
        }

        /// <summary>
        /// Pressing back does nothing; the window closes only by other means.
        /// </summary>
        public override void OnBackButtonPressed()
        {

        }
    }
}
