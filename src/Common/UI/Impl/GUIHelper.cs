using QuaneLio.Common.Audio.API;
using UnityEngine;

namespace QuaneLio.Common.UI.Impl
{
    /// <summary>
    /// Draws buttons that play the shared click sound when pressed.
    /// </summary>
    public class GUIHelper
    {
        private readonly IGUIAudioPlayer audioPlayer;

        public GUIHelper(IGUIAudioPlayer audioPlayer)
        {
            this.audioPlayer = audioPlayer;
        }

        /// <summary>
        /// Same as GUI.Button; the click sound plays in the pass where the button reports a press.
        /// </summary>
        public bool Button(Rect rect, string text, GUIStyle style)
        {
            bool pressed = GUI.Button(rect, text, style);
            if (pressed)
            {
                audioPlayer.PlayButtonClick();
            }
            return pressed;
        }
    }
}
