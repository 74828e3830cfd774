/*
 * Tracks completed games and a saved remind time to decide whether ShowPromptIfNeeded puts the
 * rating window up through the modal window manager. NotifyGameCompleted raises the stored count.
 * The three button handlers wired in the constructor store the player's choice and hide the
 * window. IsPromptNeeded reads those stored values on every call, so the state survives restarts.
 * Subclasses set the game threshold and the remind interval.
 */
using System;
using QuaneLio.Common.App;
using QuaneLio.Common.Rating.API;
using QuaneLio.Common.Rating.Impl.UI;
using QuaneLio.Common.UI.Impl;
using QuaneLio.Common.Utils;
using UnityEngine;

namespace QuaneLio.Common.Rating.Impl
{
    /// <summary>
    /// Asks the player to rate the app once enough games are completed. Accept opens the store
    /// page and decline ends the asking for good; remind asks again after the remind interval. The
    /// count, the remind time and the choice are kept in PlayerPrefs.
    /// </summary>
    public abstract class RatingHelperBase : IRatingHelper
    {
        const string PlayerPrefsKeyGamesCompleted = "com.lorvovan.common.rating.GamesCompleted";
        const string PlayerPrefsKeyRemindDate = "com.lorvovan.common.rating.RemindDate";
        const string PlayerPrefsKeyPromptDisabled = "com.lorvovan.common.rating.PromptDisabled";

        private readonly ModalWindowManager modalWindowManager;
        private readonly RatingWindowDrawer ratingWindowDrawer;
        private readonly IApplication application;

        public event EventHandler RatingWindowShown;

        protected RatingHelperBase(ModalWindowManager modalWindowManager, RatingWindowDrawer ratingWindowDrawer, IApplication application)
        {
            this.modalWindowManager = modalWindowManager;
            this.ratingWindowDrawer = ratingWindowDrawer;
            this.application = application;

            ratingWindowDrawer.AcceptButtonPressed += HandleAcceptButtonPressed;
            ratingWindowDrawer.RemindButtonPressed += HandleRemindButtonPressed;
            ratingWindowDrawer.DeclineButtonPressed += HandleDeclineButtonPressed;
        }

        protected abstract int GamesCompletedUntilPrompt { get; }

        protected abstract double RemindIntervalInMilliseconds { get; }

        public void NotifyGameCompleted()
        {
            // GetInt gives 0 for a missing key, so the first completed game stores 1; nothing in
            // this class resets the count.
            PlayerPrefs.SetInt(PlayerPrefsKeyGamesCompleted, GamesCompleted + 1);
        }

        public bool ShowPromptIfNeeded()
        {
            if (!IsPromptNeeded())
            {
                return false;
            }

            // RatingWindowShown is raised only after the window has been handed to the modal
            // window manager, and the true result tells the caller it is up.
            modalWindowManager.Show(ratingWindowDrawer);
            OnRatingWindowShown(EventArgs.Empty);
            return true;
        }

        protected virtual void OnRatingWindowShown(EventArgs e)
        {
            var handler = RatingWindowShown;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private bool IsPromptNeeded()
        {
            if (PromptDisabled)
            {
                return false;
            }
            // With a threshold of 5, four completed games keep the prompt back, and the fifth
            // NotifyGameCompleted makes it due.
            if (GamesCompleted < GamesCompletedUntilPrompt)
            {
                return false;
            }
            // A remind choice holds the prompt back until the interval has passed since then.
            if (PlayerPrefs.HasKey(PlayerPrefsKeyRemindDate))
            {
                // The remind handler stores these ticks from local time. With a one-day interval,
                // for example, a remind at 10:00 blocks the prompt until 10:00 the next day.
                var remindDate = new DateTime(PlayerPrefsHelper.GetLong(PlayerPrefsKeyRemindDate));
                if ((DateTime.Now - remindDate).TotalMilliseconds < RemindIntervalInMilliseconds)
                {
                    return false;
                }
            }
            return true;
        }

        private int GamesCompleted
        {
            get { return PlayerPrefs.GetInt(PlayerPrefsKeyGamesCompleted); }
        }

        private bool PromptDisabled
        {
            // A missing key means the player has not yet chosen accept or decline.
            get { return PlayerPrefs.HasKey(PlayerPrefsKeyPromptDisabled) && PlayerPrefsHelper.GetBool(PlayerPrefsKeyPromptDisabled); }
        }

        private void HandleAcceptButtonPressed(object sender, EventArgs e)
        {
            // Accept and decline both set the disabled flag, which IsPromptNeeded checks before
            // anything else, so the player is never asked again after either choice.
            PlayerPrefsHelper.SetBool(PlayerPrefsKeyPromptDisabled, true);
            modalWindowManager.Hide();
            UnityEngine.Application.OpenURL(application.RateURL);
        }

        private void HandleRemindButtonPressed(object sender, EventArgs e)
        {
            // Remind leaves the count and the disabled flag alone, so once the interval passes the
            // next ShowPromptIfNeeded shows the window again.
            PlayerPrefsHelper.SetLong(PlayerPrefsKeyRemindDate, DateTime.Now.Ticks);
            modalWindowManager.Hide();
        }

        private void HandleDeclineButtonPressed(object sender, EventArgs e)
        {
            PlayerPrefsHelper.SetBool(PlayerPrefsKeyPromptDisabled, true);
            modalWindowManager.Hide();
        }
    }
}
