/*
 * Turns ad clicks into Flurry analytics events. The constructor checks both dependencies and
 * subscribes to the display manager's AdClicked event, so every click reported after construction
 * is logged. Each click becomes one untimed event carrying the ad's type name and its network's
 * name.
 */
using System;
using System.Collections.Generic;
using QuaneLio.Common.Advertising.API;
using QuaneLio.Common.Advertising.Impl;

namespace QuaneLio.Common.Analytics
{
    public class AdsAnalyticsManager
    {
        private readonly FlurryAnalyticsManager flurryAnalyticsManager;

        private readonly IAdsDisplayManager adsDisplayManager;

        public AdsAnalyticsManager(IAdsDisplayManager adsDisplayManager, FlurryAnalyticsManager flurryAnalyticsManager)
        {
            if (adsDisplayManager == null) { throw new ArgumentNullException("adsDisplayManager"); }

            if (flurryAnalyticsManager == null) { throw new ArgumentNullException("flurryAnalyticsManager"); }

            this.adsDisplayManager = adsDisplayManager;

            this.flurryAnalyticsManager = flurryAnalyticsManager;

            // Subscription happens here, so an instance must exist before clicks occur for them to
            // be logged.
            RegisterForAdvertisingEvents();
        }

        private void RegisterForAdvertisingEvents()
        {
            adsDisplayManager.AdClicked += HandleAdClicked;
        }

        private void HandleAdClicked(object sender, AdClickedEventArgs e)
        {
            flurryAnalyticsManager.LogEvent(
                AdClickedEvent, 
                MakeAdClickEventParameters(e.Ad),
                timed: false
            );
        }

        private Dictionary<string, object> MakeAdClickEventParameters(IAdvertisement ad)
        {
            // Two string-keyed parameters; FlurryAnalyticsManager later converts each value to a
            // string.
            return new Dictionary<string, object>() { 
                { "AdType", AdvertisementTypeNamer.GetName(ad.Type) },
                { "AdNetwork", GetAdNetwork(ad).Name } 
            };
        }
            
        #region Static methods

        private static IAdNetwork GetAdNetwork(IAdvertisement ad)
        {
            return ad.AdNetwork;
        }

        #endregion

        #region Protected properties

        /// <summary>
        /// Virtual so a subclass can log clicks under a different event name.
        /// </summary>
        protected virtual string AdClickedEvent
        {
            get { return "AdClicked"; }
        }

        #endregion
    }
}
