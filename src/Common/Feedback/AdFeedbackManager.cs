/*
 * Shows an ad-free offer dialog when the user comes back to the app after clicking an ad. The
 * constructor subscribes to the ad click event and to the lifecycle start and resume events. A
 * click only records a timestamp. Each start or resume launches a delayed check that shows an OK
 * dialog if a click is pending, then clears it. Only the presence of the timestamp is tested, so
 * one dialog follows each click no matter how long ago it happened.
 */
using System;
using QuaneLio.Common.Advertising.API;
using QuaneLio.Common.Lifecycle.API;
using QuaneLio.Common.ModalWindows.API;
using UnityEngine;

namespace QuaneLio.Common.Feedback
{
    public class AdFeedbackManager
    {
        private readonly ModalWindowManager modalWindowManager;
        private readonly IOkModalWindowProvider okModalWindowProvider;
        private readonly IAdFeedbackStringProvider stringProvider;
        /// <summary>
        /// Set by an ad click and cleared once the dialog has been shown; null means no click is
        /// pending.
        /// </summary>
        private DateTime? lastAdClicked;

        public AdFeedbackManager(IAdsDisplayManager adsDisplayManager, ModalWindowManager modalWindowManager, IOkModalWindowProvider okModalWindowProvider, IAdFeedbackStringProvider adFeedbackStringProvider, IAppLifecycleManager appLifecycleManager)
        {
            if (adsDisplayManager == null)
            {
                throw new ArgumentNullException("adsDisplayManager");
            }
            if (modalWindowManager == null)
            {
                throw new ArgumentNullException("modalWindowManager");
            }
            if (okModalWindowProvider == null)
            {
                throw new ArgumentNullException("okModalWindowProvider");
            }
            if (adFeedbackStringProvider == null)
            {
                throw new ArgumentNullException("adFeedbackStringProvider");
            }
            if (appLifecycleManager == null)
            {
                throw new ArgumentNullException("appLifecycleManager");
            }

            this.modalWindowManager = modalWindowManager;
            this.okModalWindowProvider = okModalWindowProvider;
            this.stringProvider = adFeedbackStringProvider;

            adsDisplayManager.AdClicked += HandleAdClicked;
            appLifecycleManager.AppStarted += HandleAppStarted;
            appLifecycleManager.AppResumed += HandleAppResumed;
        }

        /// <summary>
        /// Waits the given number of seconds first, or not at all when delay is null. Clearing the
        /// click after showing means a later resume with no new click shows nothing.
        /// </summary>
        private System.Collections.IEnumerator CheckUserClickedAdAndReturnedToApp(float? delay)
        {
            if (delay != null)
            {
                yield return new WaitForSeconds(delay.Value);
            }
            if (lastAdClicked.HasValue)
            {
                ShowAdFreeModalWindow();
                lastAdClicked = null;
            } 
        }

        private void ShowAdFreeModalWindow()
        {
            var window = okModalWindowProvider.OkModalWindow(stringProvider.AdFreeAlertMessage, stringProvider.AdFreeAlertTitle);
            // The window is built fresh on each call, so this OK handler is attached only once per
            // window; it hides whatever the modal manager is showing.
            window.OkButtonPressed += (s, e) => modalWindowManager.Hide();
            modalWindowManager.Show(window);
        }

        private DateTime Now
        {
            get { return DateTime.Now; }
        }

        private void HandleAppResumed(object s, EventArgs e)
        {
            HandleAppEnteredForeground(s, e);
        }

        private void HandleAppStarted(object s, EventArgs e)
        {
            HandleAppEnteredForeground(s, e);
        }

        private void HandleAdClicked(object sender, AdClickedEventArgs e)
        {
            lastAdClicked = Now;
        }

        private void HandleAppEnteredForeground(object sender, EventArgs e)
        {
            // Start and resume both end here; the check coroutine is handed to a new Task with a
            // 0.5 second delay.
            new Task(CheckUserClickedAdAndReturnedToApp(delay: .5f), true);
        }
    }
}
