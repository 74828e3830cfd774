/*
 * Lays out the title, message and three buttons of the rating window in scaled pixels. It works
 * from the base's Width, Height, ScaleFactor and Padding, fixes every rect once in the
 * constructor, and never changes them afterwards. Each rect is centred horizontally.
 */
using QuaneLio.Common.Rating.Impl.UI;
using UnityEngine;

namespace QuaneLio.MahjongBase.Windows.ModalWindows.Factory
{
    public class BrametorMahjongRatingWindowDrawerRectProvider : RatingWindowDrawerRectProvider
    {
        public override Rect TitleRect { get; protected set; }

        public override Rect MessageRect { get; protected set; }

        public override Rect RateButtonRect { get; protected set; }

        public override Rect ReminderButtonRect { get; protected set; }

        public override Rect CancelButtonRect { get; protected set; }

        public BrametorMahjongRatingWindowDrawerRectProvider(float promptWidth, float promptHeight, float scaleFactor, float padding)
            : base(promptWidth, promptHeight, scaleFactor, padding)
        {
            float width = Width * ScaleFactor;
            float height = 40f * ScaleFactor;
            // The title spans the window's width at the top, one padding down.
            float x = Width * ScaleFactor * 0.5f - width * 0.5f;
            float y = Padding * ScaleFactor;
            TitleRect = new Rect(x, y, width, height);

            // The message is inset by one padding on each side and takes 40% of the height,
            // centred a quarter of the way down. With Width 400, Height 300, ScaleFactor 1 and
            // Padding 16 it is 368 by 120 at (16, 15).
            width = Width * ScaleFactor - 2f * Padding * ScaleFactor;
            height = 0.4f * Height * ScaleFactor;
            x = Width * ScaleFactor * 0.5f - width * 0.5f;
            y = Height * ScaleFactor * 0.25f - height * 0.5f;
            MessageRect = new Rect(x, y, width, height);

            // Buttons take 80% of the unscaled width and are scaled below. In the example above
            // each one is 320 wide at x 40.
            var buttonsWidth = Width * 0.8f;

            width = buttonsWidth * ScaleFactor;
            height = 40f * ScaleFactor;
            x = Width * ScaleFactor * 0.5f - width * 0.5f;
            // The three 40-high buttons are centred at 50%, 65% and 80% of the height, which gives
            // tops of 130, 175 and 220 in the example.
            y = Height * ScaleFactor * 0.5f - height * 0.5f;
            RateButtonRect = new Rect(x, y, width, height);

            width = buttonsWidth * ScaleFactor;
            height = 40f * ScaleFactor;
            x = Width * ScaleFactor * 0.5f - width * 0.5f;
            y = Height * ScaleFactor * 0.65f - height * 0.5f;
            ReminderButtonRect = new Rect(x, y, width, height);

            width = buttonsWidth * ScaleFactor;
            height = 40f * ScaleFactor;
            x = Width * ScaleFactor * 0.5f - width * 0.5f;
            y = Height * ScaleFactor * 0.8f - height * 0.5f;
            CancelButtonRect = new Rect(x, y, width, height);
        }
    }
}
