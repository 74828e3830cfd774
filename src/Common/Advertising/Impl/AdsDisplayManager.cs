using QuaneLio.Common.Advertising.API;
using System;
using UnityEngine;

namespace QuaneLio.Common.Advertising.Impl
{
    /// <summary>
    /// An ad display manager uses rules to determine if ads should be displayed
    /// For example, if the user has bushed the Ad remove button, then ads will not be diplayed for a period of time
    /// Most of the ad controllers should consult an ad display manager befor diplaying ads to gain all the benefit from the 
    /// logic implemented here
    /// </summary>
    public class AdsDisplayManager : IAdsDisplayManager
    {
        private const String latestAdClickValueKey = "LatestAdClick";

        private bool adsEnabled;
		private bool blockingPeriodEnabled;
        private long latestAdClick;

        private readonly double adsBlockingPeriodInMilliseconds;

        /// <summary>
		/// Initializes a new instance of the <see cref="QuaneLio.Common.Advertising.Impl.AdsDisplayManager"/> class.
		/// </summary>
        public AdsDisplayManager(double adsBlockingPeriodInMilliseconds)
        {
			blockingPeriodEnabled = true;
			// MinValue means no click recorded, so the blocking period has long ended unless a
			// stored value is loaded.
			latestAdClick = DateTime.MinValue.Ticks;

            this.adsBlockingPeriodInMilliseconds = adsBlockingPeriodInMilliseconds;

            if(HasLatestAdClick)
                LoadLatestAdClick();
        }

        /// <summary>
		/// Occurs when ad clicked.
		/// </summary>
		public event EventHandler<AdClickedEventArgs> AdClicked;

        /// <summary>
		/// Occurs when ads removed.
		/// </summary>
		public event EventHandler AdsRemoved;

        private bool HasLatestAdClick
        {
            get
            {
                // The click time is stored as a string of ticks, since PlayerPrefs has no 64-bit
                // integer type.
                return PlayerPrefs.HasKey(latestAdClickValueKey);
            }
        }

        private void LoadLatestAdClick()
        {
            // Throws if the stored string is not a number.
            latestAdClick = Convert.ToInt64(PlayerPrefs.GetString(latestAdClickValueKey));
        }

        /// <summary>
        /// True if ads enough time since the last ad was clicked.
        /// </summary>
        public bool ShouldDisplayAds
        {
            get
            {
                // Ads start disabled; EnableAllAds must be called before anything is shown.
                return AreAdsEnabled () && !AreAdsBlocked();
            }
        }

        private bool AreAdsEnabled()
        {
            return adsEnabled;
        }

        private bool AreAdsBlocked()
        {
			if(blockingPeriodEnabled)
				return !IsBlockingPeriodEnded(new DateTime(latestAdClick), DateTime.Now);

			return false;
        }

		private bool IsBlockingPeriodEnded(DateTime lastAdClickDate, DateTime now)
        {
			TimeSpan nowMinusLastAdClick = now - lastAdClickDate;
			double millisecondsSinceLastAdClick = nowMinusLastAdClick.TotalMilliseconds;
			// A clock moved backwards gives a negative span, keeping ads blocked.
			return millisecondsSinceLastAdClick >= adsBlockingPeriodInMilliseconds;
        }

        /// <summary>
        /// Set th latest ad click value.
		/// If the value is different, the <see cref="AdsRemoved"> event is trigered.
        /// </summary>
        /// <remarks>
		/// This property setter represents the event that occurs when the user click on an <see cref="IAdvertisement"/>. 
		/// This event should be used to know if ads are removed.
		/// </remarks>
        public long LatestAdClick
        {
            get
            {
                return latestAdClick;
            }
            set
            {
                if (TrySetLatestAdClick(value))
                {
                    // Reads back what was stored, so the field matches persistent storage.
                    LoadLatestAdClick();
                    // The event only fires when the new click leaves ads hidden; with ads disabled
                    // or blocking off it depends on adsEnabled only.
                    if (ShouldNotifyAdsRemoved())
                        NotifyAdsRemoved();
                }
            }
        }

        private bool TrySetLatestAdClick(long value)
        {
            try
            {
                SetLatestAdClick(value);
                return true;
            }
            catch(PlayerPrefsException e)
            {
                Debug.Log(e.Message);
                Debug.Log(e.StackTrace);
                // On a storage failure the value is not kept and no event is raised.
                return false;
            }
        }

        private void SetLatestAdClick(long value)
        {
            PlayerPrefs.SetString(latestAdClickValueKey, value.ToString());
        }

        private bool ShouldNotifyAdsRemoved()
        {
            return !ShouldDisplayAds;
        }

        private void NotifyAdsRemoved()
        {
            OnAdsRemoved(EventArgs.Empty);
        }

        /// <summary>
		/// Notifies ad clicked.
		/// </summary>
		/// <param name="ad">Ad.</param>
        public void NotifyAdClicked(IAdvertisement ad)
        {
            // Records the click first, so AdsRemoved handlers run before AdClicked handlers.
            LatestAdClick = DateTime.Now.Ticks;
            OnAdClicked(new AdClickedEventArgs(ad));
        }

        /// <summary>
		/// Enables all ads.
		/// </summary>
		public void EnableAllAds()
        {
            adsEnabled = true;
        }

        /// <summary>
		/// Disables all ads.
		/// </summary>
        public void DisableAllAds()
        {
            adsEnabled = false;
        }

		/// <summary>
		/// Disables blocking period.
		/// </summary>
        public void DisableBlockingPeriod()
        {
			blockingPeriodEnabled = false;
        }

        /// <summary>
		/// Raises the ad clicked event.
		/// </summary>
		/// <param name="e">Event arguments.</param>
        protected virtual void OnAdClicked(AdClickedEventArgs e)
        {
            // Copies the handler so an unsubscribe on another thread cannot null it between check
            // and call.
            EventHandler<AdClickedEventArgs> handler = AdClicked;
            if (handler != null) handler(this, e);
        }

        /// <summary>
		/// Raises the ads removed event.
		/// </summary>
		/// <param name="e">Event arguments.</param>
        protected virtual void OnAdsRemoved(EventArgs e)
        {
            EventHandler handler = AdsRemoved;
            if (handler != null) handler(this, e);
        }

        private void LogStatus()
        {
            // Ticks are shown as local dates, matching how they were recorded.
            Debug.Log("Latest Ad click: " + new DateTime(latestAdClick));
            Debug.Log("Now: " + DateTime.Now);
            Debug.Log("Are Ads blocked: " + AreAdsBlocked());
            Debug.Log("Are Ads enabled: " + AreAdsEnabled());
            Debug.Log("Should display ads: " + (AreAdsEnabled() && !AreAdsBlocked()));
        }
    }
}
