/*
 * Base for windows that show a title, a message and a Retry button. Subclasses provide Title and
 * Message. Draw recomputes the layout on every call from Width, Height, Padding and ScaleFactor,
 * and when the button is pressed it raises RetryButtonPressed.
 */
using QuaneLio.Common.UI.Impl;
using QuaneLio.MahjongBase.Strings;
using System;
using UnityEngine;

namespace QuaneLio.MahjongBase.Windows.ModalWindows
{
    public abstract class RetryWindowDrawerBase : MahjongGameModalWindowDrawerBase
    {
        public event EventHandler RetryButtonPressed;

        protected readonly StringHelper StringHelper;

        private readonly GUIStyle titleTextStyle;

        private readonly GUIStyle messageTextStyle;

        private readonly GUIStyle btRetryStyle;

        protected abstract string Title { get; }

        protected abstract string Message { get; }

        public RetryWindowDrawerBase(ModalWindowDrawerBaseStyle baseStyle, StringHelper stringHelper, GUIStyle titleTextStyle, GUIStyle messageTextStyle, GUIStyle btRetryStyle, GUIHelper guiHelper) : base(baseStyle, guiHelper)
        {
            // All three styles and the string helper are required, because Draw uses each of them
            // on every call.
            if (stringHelper == null)
            {
                throw new ArgumentNullException("stringHelper");
            }
            if (titleTextStyle == null)
            {
                throw new ArgumentNullException("titleTextStyle");
            }
            if (messageTextStyle == null)
            {
                throw new ArgumentNullException("messageTextStyle");
            }
            if (btRetryStyle == null)
            {
                throw new ArgumentNullException("btRetryStyle");
            }
            this.StringHelper = stringHelper;
            this.titleTextStyle = titleTextStyle;
            this.messageTextStyle = messageTextStyle;
            this.btRetryStyle = btRetryStyle;
        }

        protected virtual void OnRetryButtonPressed(EventArgs e)
        {
            // The handler is copied to a local first, so an unsubscribe between the check and the
            // call cannot cause a null invocation.
            EventHandler retryButtonPressed = this.RetryButtonPressed;
            if (retryButtonPressed != null)
            {
                retryButtonPressed(this, e);
            }
        }

        public override void Draw(GameObject target)
        {
            Rect rect = TitleRect();
            GUI.Label(rect, Title, titleTextStyle);
            // The message is inset by padding on both sides, 40% of the height tall, and centred
            // at 45%. For a 320 by 300 window with scale 1 and padding 16, it is 288 by 120 at
            // (16, 75).
            float width = Width * ScaleFactor - 2f * Padding * ScaleFactor;
            float height = 0.4f * Height * ScaleFactor;
            float x = Width * ScaleFactor * 0.5f - width * 0.5f;
            float y = Height * ScaleFactor * 0.45f - height * 0.5f;
            rect = new Rect(x, y, width, height);
            GUI.Label(rect, Message, messageTextStyle);
            // The Retry button is 220 by 50 scaled and centred at 78% of the height, which puts it
            // at (50, 209) in that example.
            width = 220f * ScaleFactor;
            height = 50f * ScaleFactor;
            x = Width * ScaleFactor * 0.5f - width * 0.5f;
            y = Height * ScaleFactor * 0.78f - height * 0.5f;
            rect = new Rect(x, y, width, height);
            // Each press that GUIHelper.Button reports raises one RetryButtonPressed event during
            // that draw.
            if (GUIHelper.Button(rect, StringHelper.Retry, btRetryStyle))
            {
                OnRetryButtonPressed(EventArgs.Empty);
            }
        }

        /// <summary>
        /// The back button does nothing in retry windows.
        /// </summary>
        public override void OnBackButtonPressed()
        {
        }
    }
}
