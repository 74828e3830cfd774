/*
 * Turns rating prompt notifications into analytics events. The constructor checks its three
 * dependencies, keeps only the logger, and attaches handlers to the helper's window-shown event
 * and the drawer's three button events. Each handler passes one fixed event name to the logger
 * once per raised event. Beyond the logger, no state is kept, so repeated presses are logged each
 * time.
 */
using System;
using QuaneLio.Common.Rating.API;
using QuaneLio.Common.Rating.Impl.UI;

namespace QuaneLio.Common.Rating.Impl
{
    /// <summary>
    /// Sends one analytics event name for each rating prompt display and button press.
    /// </summary>
    public class RatingAnalytics
    {
        /// <summary>
        /// These strings are the exact names handed to the logger, so renaming one changes what
        /// analytics records for that action.
        /// </summary>
        private const string RatingWindowShown = "RatingPromptShown";
        private const string RatingAcceptedEvent = "RatingPromptAcceptButtonClicked";
        private const string RatingRemindEvent = "RatingPromptRemindButtonClicked";
        private const string RatingDeclinedEvent = "RatingPromptDeclineButtonClicked";
        private readonly IRatingEventsLogger logger;

        /// <summary>
        /// All three arguments are required; handlers stay subscribed as long as the sources live.
        /// </summary>
        public RatingAnalytics(IRatingHelper ratingHelper, RatingWindowDrawer ratingWindowDrawer, IRatingEventsLogger logger)
        {
            // All checks run before any subscription, so a null argument throws with no handlers
            // attached to either source.
            if (ratingHelper == null)
            {
                throw new ArgumentNullException("ratingHelper");
            }
            if (ratingWindowDrawer == null)
            {
                throw new ArgumentNullException("ratingWindowDrawer");
            }
            if (logger == null)
            {
                throw new ArgumentNullException("logger");
            }

            // The logger is stored before subscribing, so no handler can run while it is still
            // unset.
            this.logger = logger;

            // Nothing here unsubscribes.
            RegisterForRatingHelperEvents(ratingHelper);
            RegisterForRatingWindowEvents(ratingWindowDrawer);
        }

        private void RegisterForRatingHelperEvents(IRatingHelper ratingHelper)
        {
            ratingHelper.RatingWindowShown += new EventHandler(HandleRatingWindowShown);
        }

        private void RegisterForRatingWindowEvents(RatingWindowDrawer ratingWindowDrawer)
        {
            ratingWindowDrawer.AcceptButtonPressed += HandleAcceptButtonPressed;
            ratingWindowDrawer.RemindButtonPressed += HandleRemindButtonPressed;
            ratingWindowDrawer.DeclineButtonPressed += HandleDeclineButtonPressed;
        }

        private void HandleRatingWindowShown(object sender, EventArgs e)
        {
            logger.LogRatingEvent(RatingWindowShown);
        }

        private void HandleAcceptButtonPressed(object sender, EventArgs e)
        {
            logger.LogRatingEvent(RatingAcceptedEvent);
        }

        private void HandleRemindButtonPressed(object sender, EventArgs e)
        {
            logger.LogRatingEvent(RatingRemindEvent);
        }

        private void HandleDeclineButtonPressed(object sender, EventArgs e)
        {
            logger.LogRatingEvent(RatingDeclinedEvent);
        }
    }
}
