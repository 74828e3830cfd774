/*
 * Abstract description of a published app that derives store, social and contact links from a few
 * abstract identifiers. Subclasses supply the name, bundle id, icon, Facebook app id, app number,
 * version, App Store slug and analytics tracking id. The virtual properties combine these into
 * Play Store, App Store and Facebook URLs that a subclass may override. The IApplication members
 * DeveloperURL and RateURL are not virtual and return the Play Store links.
 */
using System;
using QuaneLio.Common.Localization;
using UnityEngine;

namespace QuaneLio.Common.App
{
    public abstract class BaseApplication : IApplication
    {
        protected BaseApplication(LocaleHelper localeHelper)
        {
            // A locale helper is required and kept for subclasses through the protected
            // LocaleHelper property.
            if (localeHelper == null) { throw new ArgumentNullException("localeHelper"); }

            LocaleHelper = localeHelper;
        }

        public abstract string ApplicationName { get; }

        public abstract string BundleID { get;  }

        public abstract string IconURL { get; }

        public abstract string FacebookAppID { get; }

        public virtual string FacebookAppURL
        {
            get
            {
                // Built from FacebookAppID, so a subclass only has to supply the id.
                return "http://apps.facebook.com/" + FacebookAppID;
            }
        }

        public abstract LorvoVanAppNumber AppNumber { get; }

        public abstract string Version { get; }

        public virtual string PlayStoreDeveloperName
        {
            get
            {
                return "Brametor Games";
            }
        }

        public virtual string PlayStoreRateURL
        {
            get
            {
                // Uses the market scheme rather than a web link and appends BundleID unchanged.
                return "market://details?id=" + BundleID;
            }
        }

        public virtual string PlayStoreDeveloperURL
        {
            get
            {
                // The developer name is URL-escaped before being used as the search term, so
                // overriding PlayStoreDeveloperName also changes this link.
                return "market://search?q=pub:" + WWW.EscapeURL(this.PlayStoreDeveloperName);
            }
        }

        public virtual string AppStoreDeveloperName
        {
            get
            {
                return "BRAMETOR - SERVICOS DE INTERNET LTDA - ME";
            }
        }

        public virtual string AppStoreURLDeveloperName
        {
            get
            {
                return "brametorservicosdeinternetltdame";
            }
        }

        public abstract string AppStoreURLApplicationName { get; }

        public virtual string AppStoreRateURL
        {
            get
            {
                // Same formula as AppStoreURL; both depend only on AppStoreURLApplicationName.
                return "http://appstore.com/" + AppStoreURLApplicationName;
            }
        }

        public virtual string AppStoreDeveloperURL
        {
            get
            {
                return "http://appstore.com/" + AppStoreURLDeveloperName;
            }
        }

        public virtual string WebDeveloperURL
        {
            get
            {
                return "https://www.facebook.com/pages/Sample-Games/100000000000000";
            }
        }

        #region IApplication implementation

        public string DeveloperURL 
        {
            get 
            { 
                // Always the Play Store link, whatever platform the app runs on.
                return this.PlayStoreDeveloperURL;
            }
        }

        public string RateURL
        {
            get
            {
                // Likewise always the Play Store rating link.
                return this.PlayStoreRateURL;
            }
        }

        override public string ToString()
        {
            // Reads twenty-three properties, including every abstract one, so a subclass property
            // that throws makes ToString throw too.
            return string.Format("[BaseApplication: ApplicationName={0}, BundleID={1}, IconURL={2}, FacebookAppID={3}, AppNumber={4}, Version={5}, FacebookAppURL={6}, PlayStoreDeveloperName={7}, PlayStoreRateURL={8}, PlayStoreDeveloperURL={9}, AppStoreDeveloperName={10}, AppStoreURLApplicationName={11}, AppStoreURLDeveloperName={12}, AppStoreRateURL={13}, AppStoreDeveloperURL={14}, WebDeveloperURL={15}, DeveloperURL={16}, RateURL={17}, PlayStoreURLPrefix={18}, PlayStoreURLCaption={19}, AppStoreURL={20}, AppStoreURLPrefix={21}, AppStoreURLCaption={22}]", ApplicationName, BundleID, IconURL, FacebookAppID, AppNumber, Version, FacebookAppURL, PlayStoreDeveloperName, PlayStoreRateURL, PlayStoreDeveloperURL, AppStoreDeveloperName, AppStoreURLApplicationName, AppStoreURLDeveloperName, AppStoreRateURL, AppStoreDeveloperURL, WebDeveloperURL, DeveloperURL, RateURL, PlayStoreURLPrefix, PlayStoreURLCaption, AppStoreURL, AppStoreURLPrefix, AppStoreURLCaption);
        }

        public virtual string PlayStoreURL 
        { 
            get 
            { 
                return "https://play.google.com/store/apps/details?id=" + BundleID; 
            }
        }

        /// <summary>
        /// Not virtual, unlike the caption, so subclasses cannot change this text.
        /// </summary>
        public string PlayStoreURLPrefix 
        { 
            get 
            { 
                return "Free game download for Android"; 
            }
        }

        public virtual string PlayStoreURLCaption 
        { 
            get 
            { 
                return "Get it on Google play"; 
            }
        }

        public virtual string AppStoreURL 
        { 
            get 
            { 
                return "http://appstore.com/" + AppStoreURLApplicationName; 
            }
        }

        /// <summary>
        /// Also not virtual, matching PlayStoreURLPrefix.
        /// </summary>
        public string AppStoreURLPrefix 
        { 
            get 
            { 
                return "Free game download for iOS"; 
            }
        }

        public virtual string AppStoreURLCaption 
        { 
            get 
            { 
                return "Download on the App Store"; 
            }
        }

        /// <summary>
        /// Multi-touch is off unless a subclass overrides this.
        /// </summary>
        public virtual bool IsMultiTouchEnabled
        {
            get { return false; }
        }

        public abstract string GoogleAnalyticsTrackingID { get; }

        public virtual string ContactEmailAddress
        {
            get
            {
                // Fixed support address returned to callers; override to use another.
                return "helpdesk@support.example";
            }
        }
        #endregion

        /// <summary>
        /// Private setter, so the constructor is the only place it is assigned.
        /// </summary>
        protected LocaleHelper LocaleHelper
        {
            get;
            private set;
        }
    }
}
