/*
 * Display manager for builds without ads: ShouldDisplayAds is always false, the enable, disable
 * and click-notify methods do nothing, and LatestAdClick only stores whatever callers assign.
 */
using System;
using QuaneLio.Common.Advertising.API;

namespace QuaneLio.Common.Advertising.Impl.Null
{
    public class NullAdsDisplayManager : IAdsDisplayManager
    {
        public NullAdsDisplayManager()
        {
        }

        #region IAdsDisplayManager implementation

        /// <summary>
        /// Declared to satisfy the interface; no code in this class raises AdClicked or AdsRemoved.
        /// </summary>
        public event EventHandler<AdClickedEventArgs> AdClicked;

        public event EventHandler AdsRemoved;

        public void NotifyAdClicked(IAdvertisement ad)
        {
        }

        public void EnableAllAds()
        {
        }

        public void DisableAllAds()
        {
        }

        public void DisableBlockingPeriod()
        {
        }

        public bool ShouldDisplayAds
        {
            get { return false; }
        }

        public long LatestAdClick 
        {
            get; set; 
        }

        #endregion
    }
}
