using UnityEngine;

namespace QuaneLio.Common.Rating.Impl.UI
{
    /// <summary>
    /// Where the rating window puts its title, message and three buttons, in window coordinates.
    /// Subclasses compute the rects from the unscaled window size and padding and the scale factor.
    /// </summary>
    public abstract class RatingWindowDrawerRectProvider
    {
        protected RatingWindowDrawerRectProvider(float promptWidth, float promptHeight, float scaleFactor, float padding)
        {
            Width = promptWidth;
            Height = promptHeight;
            ScaleFactor = scaleFactor;
            Padding = padding;
        }

        public float Width { get; private set; }

        public float Height { get; private set; }

        public float ScaleFactor { get; private set; }

        public float Padding { get; private set; }

        public abstract Rect TitleRect { get; protected set; }

        public abstract Rect MessageRect { get; protected set; }

        public abstract Rect RateButtonRect { get; protected set; }

        public abstract Rect ReminderButtonRect { get; protected set; }

        public abstract Rect CancelButtonRect { get; protected set; }
    }
}
