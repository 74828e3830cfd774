/*
 * Extends the results window with a pulsing next button below the score rows, and moves the
 * dragon, time and score rows higher to make room. The button's alpha is eased up and down every
 * frame. A click runs `ButtonAction` when one is set.
 */
using System;
using QuaneLio.Common.UI.Impl;
using QuaneLio.MahjongBase.Strings;
using UnityEngine;

namespace QuaneLio.MahjongBase.Windows.ModalWindows
{
    public class CongratulationsWithButtonModalWindowDrawer : CongratulationsModalWindowDrawer
    {
        /// <summary>
        /// Starts at 0 and not fading, so the first pass begins fading in.
        /// </summary>
        private float nextButtonAlpha;
        private bool nextButtonFading;

        private readonly GUIStyle buttonStyle;

        public CongratulationsWithButtonModalWindowDrawer(ModalWindowDrawerBaseStyle baseStyle, StringHelper stringHelper,
                                                          float currentTime, float bestTime, int currentScore, int bestScore, int totalScore, int levelGoldenDragons,
                                                          Texture2D goldDragon, Texture2D grayDragon, GUIStyle textStyle, GUIStyle buttonStyle, GUIHelper guiHelper)
            : base(baseStyle, stringHelper, currentTime, bestTime, currentScore, bestScore, totalScore, levelGoldenDragons, goldDragon, grayDragon, textStyle, guiHelper)
        {
            if (buttonStyle == null)
            {
                throw new ArgumentNullException("buttonStyle");
            }

            this.buttonStyle = buttonStyle;
        }

        public override void Draw(GameObject target)
        {
            base.Draw(target);
            DrawFlashingNextButton();
        }

        private void DrawFlashingNextButton()
        {
            // The thresholds set the pulse direction: at 0.1 or below it rises, at 1.4 or above it
            // falls. Between them the previous direction continues.
            if (nextButtonAlpha <= 0.1f)
            {
                nextButtonFading = false;
            }
            else if (nextButtonAlpha >= 1.4f)
            {
                nextButtonFading = true;
            }

            if (nextButtonFading)
            {
                nextButtonAlpha = Mathf.Lerp(nextButtonAlpha, 0f, Time.deltaTime);
            }
            else
            {
                // The target is 1.5 rather than 1 so the exponential `Lerp` approach can actually
                // pass 1.4 and reverse. Each step covers a `Time.deltaTime` fraction of the
                // remaining distance.
                nextButtonAlpha = Mathf.Lerp(nextButtonAlpha, 1.5f, Time.deltaTime);
            }

            // Only the alpha is changed, and it is reset to 1 afterwards, not to the value it had
            // before.
            var originalColor = GUI.color;
            originalColor.a = nextButtonAlpha;
            GUI.color = originalColor;

            DrawButton();

            originalColor.a = 1f;
            GUI.color = originalColor;
        }

        private void DrawButton()
        {
            // A fixed 70×51 size scaled by `ScaleFactor`, centred horizontally at `YButtonFactor`
            // of the height.
            float buttonWidth = 70 * ScaleFactor;
            float buttonHeight = 51 * ScaleFactor;

            float x = Width * ScaleFactor * 0.5f - buttonWidth * 0.5f;
            float y = Height * ScaleFactor * YButtonFactor - buttonHeight * 0.5f;
            var btNextRect = new Rect(x, y, buttonWidth, buttonHeight);

            // The button has no text, so its look comes entirely from `buttonStyle`. With no
            // `ButtonAction` set, clicks are ignored.
            if (GUIHelper.Button(btNextRect, string.Empty, buttonStyle))
            {
                if (ButtonAction != null)
                {
                    ButtonAction();
                }
            }
        }

        protected override float YDragonsFactor { get { return 0.15f; } }
        protected override float YTimesFactor { get { return 0.4f; } }
        protected override float YScoresFactor { get { return 0.5f; } }
        protected virtual float YButtonFactor { get { return 0.75f; } }

        public Action ButtonAction { get; set; }
    }
}
