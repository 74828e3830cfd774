/*
 * Rating helper that never shows a prompt and never raises RatingWindowShown.
 */
using System;
using QuaneLio.Common.Rating.API;

namespace QuaneLio.Common.Rating.Impl
{
    public class NullRatingHelper : IRatingHelper
    {
        public event EventHandler RatingWindowShown;

        public void NotifyGameCompleted() { }

        public bool ShowPromptIfNeeded()
        {
            return false;
        }
    }
}
