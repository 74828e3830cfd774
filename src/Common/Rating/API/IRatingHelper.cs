/*
 * Takes game-completion notices and may show a rating prompt, returning a bool.
 */
using System;

namespace QuaneLio.Common.Rating.API {

    public interface IRatingHelper {
        event EventHandler RatingWindowShown;
        void NotifyGameCompleted();
        bool ShowPromptIfNeeded();
    }
}
