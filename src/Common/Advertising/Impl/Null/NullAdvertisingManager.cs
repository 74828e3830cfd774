/*
 * Advertising manager that keeps the whole ads API callable without showing anything. Every
 * command is an empty method and BannerAllowed is false. The three sub-manager properties create
 * their null counterparts on first access and return the same cached instance afterwards. The
 * current banner and interstitial controllers are reached through those sub-managers, so they too
 * are null objects created lazily.
 */
using QuaneLio.Common.Advertising.API;

namespace QuaneLio.Common.Advertising.Impl.Null
{
    public class NullAdvertisingManager : IAdvertisingManager
    {
        #region Private fields

        /// <summary>
        /// Cached sub-managers, null until the matching property is first read.
        /// </summary>
        private IAdsDisplayManager _nullAdsDisplayManager;

        private IBannerAdManager _nullBannerAdManager;

        private IInterstitialAdManager _nullInterstitialAdManager;

        #endregion

        #region Public constructors

        public NullAdvertisingManager()
        {
        }

        #endregion

        #region Implementation of IAdvertisingManager

        #region Public methods

        public void Init()
        {
        }

        public void ShowInterstitialAd()
        {
        }

        public void OnLevelWasLoaded(int level)
        {
        }

        public void OnApplicationPause(bool applicationPaused)
        {
        }

        public void EnableAllAds(bool reload = true)
        {
        }

        public void DisableAllAds()
        {
        }

        public void DisableBlockingPeriod()
        {
        }

        public void ShowBanner()
        {
        }

        public void HideBanner()
        {
        }

        #endregion

        #region Public properties

        public bool BannerAllowed
        {
            get { return false; }
        }

        public IAdsDisplayManager AdsDisplayManager
        {
            get
            {
                // Created on first use and then reused, so callers that subscribe to events or
                // compare references always see one instance.
                if (_nullAdsDisplayManager == null) { _nullAdsDisplayManager = new NullAdsDisplayManager(); }

                return _nullAdsDisplayManager;
            }
        }

        public IBannerAdManager BannerAdManager
        {
            get
            {
                if (_nullBannerAdManager == null) { _nullBannerAdManager = new NullBannerAdManager(); }

                return _nullBannerAdManager;
            }
        }

        public IInterstitialAdManager InterstitialAdManager
        {
            get
            {
                if (_nullInterstitialAdManager == null) { _nullInterstitialAdManager = new NullInterstitialAdManager(); }

                return _nullInterstitialAdManager;
            }
        }

        public IBannerAdController CurrentBannerAdController
        {
            // Forwards to the banner manager, which itself lazily builds a NullBannerAdController;
            // reading this therefore also creates the banner manager if needed.
            get { return BannerAdManager.CurrentBannerAdController; }
        }

        public IInterstitialAdController CurrentInterstitialAdController
        {
            get { return InterstitialAdManager.CurrentInterstitialAdController; }
        }

        #endregion

        #endregion
    }
}
