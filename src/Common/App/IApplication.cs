/*
 * Describes one application's identity and outward links: names, bundle and app IDs, icon,
 * version, Play Store and App Store URLs and captions, developer links, contact email, analytics
 * ID and a multi-touch flag. Every member is a read-only getter, so callers can only read these
 * values.
 */
using System;

namespace QuaneLio.Common.App {

    public interface IApplication {
        string ApplicationName { get; }
        string BundleID { get; }
        String IconURL { get; }
        string FacebookAppID { get; }
        string FacebookAppURL { get; }
        /// <summary>
        /// Typed number from LorvoVanAppNumber, whose named values start at 1.
        /// </summary>
        LorvoVanAppNumber AppNumber { get; }
        String Version { get; }
        String PlayStoreDeveloperName { get; }
        String PlayStoreRateURL { get; }
        String PlayStoreDeveloperURL { get; }
        String AppStoreDeveloperName { get; }
        String AppStoreRateURL { get; }
        String AppStoreDeveloperURL { get; }
        String AppStoreURLApplicationName { get; }
        String AppStoreURLDeveloperName { get; }
        String DeveloperURL { get; }
        String RateURL { get; }
        String PlayStoreURL { get; }
        String PlayStoreURLPrefix { get; }
        String PlayStoreURLCaption { get; }
        String AppStoreURL { get; }
        String AppStoreURLPrefix { get; }
        String AppStoreURLCaption { get; }
        String WebDeveloperURL { get; }
        bool IsMultiTouchEnabled { get; }
        String ContactEmailAddress { get; }
        String GoogleAnalyticsTrackingID { get; }
    }
    
}
