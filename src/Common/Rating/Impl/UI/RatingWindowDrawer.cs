/*
 * Draws the rating prompt in a modal window and turns its buttons and the back key into events.
 * ModalWindowManager calls Draw in each OnGUI pass while the window is up, inside a group on the
 * window's frame, so the provider's rects are window coordinates. Texts are read from the string
 * provider on every pass. A press plays the click sound through GUIHelper and raises its event in
 * that same pass. The back key reaches OnBackButtonPressed through SceneBase.
 */
using System;
using QuaneLio.Common.Rating.API.UI;
using QuaneLio.Common.UI.Impl;
using UnityEngine;

namespace QuaneLio.Common.Rating.Impl.UI
{
    /// <summary>
    /// The rating prompt: a title, a message and the accept, remind and decline buttons, each
    /// raising its event. The back key counts as remind.
    /// </summary>
    public class RatingWindowDrawer : ModalWindowDrawerBase
    {
        private readonly IRatingWindowStringProvider strings;
        private readonly RatingWindowDrawerRectProvider rects;
        private readonly GUIStyle titleStyle;
        private readonly GUIStyle messageStyle;
        private readonly GUIStyle buttonStyle;

        public event EventHandler AcceptButtonPressed;

        public event EventHandler RemindButtonPressed;

        public event EventHandler DeclineButtonPressed;

        public RatingWindowDrawer(ModalWindowDrawerBaseStyle baseStyle, GUIHelper guiHelper, IRatingWindowStringProvider strings, RatingWindowDrawerRectProvider rects, GUIStyle titleStyle, GUIStyle messageStyle, GUIStyle buttonStyle)
            : base(baseStyle, guiHelper)
        {
            this.strings = strings;
            this.rects = rects;
            this.titleStyle = titleStyle;
            this.messageStyle = messageStyle;
            this.buttonStyle = buttonStyle;
        }

        public override void Draw(GameObject target)
        {
            GUI.Label(rects.TitleRect, strings.Title, titleStyle);
            GUI.Label(rects.MessageRect, strings.Message, messageStyle);

            if (GUIHelper.Button(rects.RateButtonRect, strings.AcceptButton, buttonStyle))
            {
                // Subscribers run at once inside this GUI pass, and the remaining buttons are
                // still drawn after them.
                Raise(AcceptButtonPressed);
            }
            if (GUIHelper.Button(rects.ReminderButtonRect, strings.RemindButton, buttonStyle))
            {
                Raise(RemindButtonPressed);
            }
            if (GUIHelper.Button(rects.CancelButtonRect, strings.DeclineButton, buttonStyle))
            {
                Raise(DeclineButtonPressed);
            }
        }

        public override void OnBackButtonPressed()
        {
            Raise(RemindButtonPressed);
        }

        /// <summary>
        /// The event's delegate comes in as a value, so the null check and the call use the same
        /// one; null means no subscribers and nothing happens.
        /// </summary>
        private void Raise(EventHandler handler)
        {
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
