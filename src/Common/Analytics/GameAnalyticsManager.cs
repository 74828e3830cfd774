/*
 * Abstract base for a game's analytics that fans each event out to several services. Plain events
 * and events with parameters go to both Facebook and Flurry, while page views go to Flurry and
 * Google Analytics. The public Log methods take an event name from virtual properties, build any
 * parameters, and pass them through the protected LogEvent overloads. Subclasses can rename events
 * and parameters by overriding those properties and can add their own events on top of the
 * protected helpers.
 */
using System;
using System.Collections.Generic;
using QuaneLio.Common.BL.Impl.SocialFacebook;
using QuaneLio.Common.Rating.API;

namespace QuaneLio.Common.Analytics
{
    public abstract class GameAnalyticsManager : IRatingEventsLogger
    {
        private readonly FacebookManager facebookManager;

        private readonly FlurryAnalyticsManager flurryAnalyticsManager;
        private readonly GoogleAnalyticsManager googleAnalyticsManager;

        /// <summary>
        /// Created in the constructor and shared with subclasses for turning raw times and scores
        /// into range labels.
        /// </summary>
        protected GameAnalyticsFilters GameAnalyticsFilters;

        protected GameAnalyticsManager(FacebookManager facebookManager, FlurryAnalyticsManager flurryAnalyticsManager, GoogleAnalyticsManager googleAnalyticsManager)
        {
            if (facebookManager == null) { throw new ArgumentNullException("facebookManager"); }

            if (flurryAnalyticsManager == null) { throw new ArgumentNullException("flurryAnalyticsManager"); }

            if (googleAnalyticsManager == null) { throw new ArgumentNullException("googleAnalyticsManager"); }

            this.facebookManager = facebookManager;
            this.flurryAnalyticsManager = flurryAnalyticsManager;
            this.googleAnalyticsManager = googleAnalyticsManager;

            this.GameAnalyticsFilters = new GameAnalyticsFilters();
        }

        #region IRatingEventsLogger implementation

        /// <summary>
        /// Rating events take the same two-service path as game events.
        /// </summary>
        public void LogRatingEvent(string eventID)
        {
            LogEvent(eventID);
        }

        #endregion

        protected void LogEvent(string eventId)
        {
            // Both services receive the identical event id, Facebook first and then Flurry.
            facebookManager.TryLogEvent(eventId);

            flurryAnalyticsManager.LogEvent(eventId);
        }

        protected void LogEvent(string eventId, Dictionary<string, object> parameters)
        {
            facebookManager.TryLogEvent(eventId, parameters: parameters);

            // Flurry events from this path are always untimed; the same dictionary instance is
            // passed to both services.
            flurryAnalyticsManager.LogEvent(eventId, parameters, timed: false);
        }       

        protected void LogPageView(string pageId)
        {
            // Page views skip Facebook and go to Flurry, which logs a page view plus an event
            // named after the page, and to Google Analytics as a screen view.
            flurryAnalyticsManager.LogPageView(pageId);

            googleAnalyticsManager.LogScreen(pageId);
        }

        # region Event Constants

        protected virtual string GameEventStart
        {
            get { return "GameStart"; }
        }

        protected virtual string GameEventAbandon
        {
            get { return "GameAbandon"; }
        }

        protected virtual string GameEventShareButtonClicked
        {
            get { return "ShareButtonClicked"; }
        }

        protected virtual string GameEventMoreGamesButtonClicked
        {
            get { return "MoreGamesButtonClicked"; }
        }

        protected virtual string GameEventInviteSingleFriendButtonClicked
        {
            get { return "InviteSingleFriendButtonClicked"; }
        }

        protected virtual string GameEventInviteMultipleFriendsButtonClicked
        {
            get { return "InviteMultipleFriendsButtonClicked"; }
        }

        #endregion

        #region Event Parameters

        protected virtual string GameEventParamTotalTime
        {
            get { return "TotalTime"; }
        }

        protected virtual string GameEventParamPoints
        {
            get { return "Points"; }
        }

        protected virtual string GameEventParamScreenName
        {
            get { return "ScreenName"; }
        }

        #endregion

        #region GameEvents

        // Start Game
        public void LogGameStart()
        {
            LogEvent(GameEventStart);
        }

        // Abandon Game
        public void LogGameAbandon(float totalTimeInSeconds)
        {
            // Time is reduced to a range label instead of raw seconds, so the abandon event
            // carries values such as "5-10min".
            var parameters = MakeTotalTimeEventParameters(totalTimeInSeconds);
            LogEvent(GameEventAbandon, parameters);
        }

        public void LogShareButtonClicked(string screenName)
        {
            // The screen name is sent as given, under the key from GameEventParamScreenName.
            var parameters = new Dictionary<string, object>() {
                { GameEventParamScreenName, screenName }
            };

            LogEvent(GameEventShareButtonClicked, parameters);
        }

        public void LogMoreGamesButtonClicked()
        {
            LogEvent(GameEventMoreGamesButtonClicked);
        }

        public void LogInviteSingleFriendButtonClicked()
        {
            LogEvent(GameEventInviteSingleFriendButtonClicked);
        }

        public void LogInviteMultipleFriendsButtonClicked()
        {
            LogEvent(GameEventInviteMultipleFriendsButtonClicked);
        }

        #endregion

        #region Protected methods

        protected Dictionary<string, object> MakeTotalTimeEventParameters(float totalTimeInSeconds)
        {
            return new Dictionary<string, object>() {
                { GameEventParamTotalTime, MakeTotalTimeEventStringRangeParam(totalTimeInSeconds) }
            };
        }

        /// <summary>
        /// Seconds become a TimeSpan and then a minutes bucket: 250 seconds is about 4.17 minutes
        /// and yields "3-5min". The float from MakeTotalTimeEventParameters widens to double on the
        /// way in.
        /// </summary>
        protected string MakeTotalTimeEventStringRangeParam(double totalTimeInSeconds)
        {
            return GameAnalyticsFilters.FilterTimeElapsedInMinutes(TimeSpan.FromSeconds(totalTimeInSeconds));
        }

        #endregion
    }
}
