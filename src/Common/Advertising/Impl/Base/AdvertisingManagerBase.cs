/*
 * Assembles the advertising system from a set of ad networks and exposes one facade over it. The
 * constructor sets test mode on every network. Init then builds the banner and interstitial
 * controller lists in each network's priority order, one display manager shared by both ad
 * managers, and the two managers themselves. Later calls forward to those objects, so Init must
 * run first; until then AdsDisplayManager, BannerAdManager and InterstitialAdManager are null.
 */
using System;
using System.Collections.Generic;
using QuaneLio.Common.Advertising.AdLists.Impl;
using QuaneLio.Common.Advertising.API;
using QuaneLio.Common.Advertising.Impl.Null;

namespace QuaneLio.Common.Advertising.Impl.Base
{
    public abstract class AdvertisingManagerBase : IAdvertisingManager
    {
        private readonly IAdNetworkListProvider adNetworkListProvider;
        private readonly bool landscapeOrientation;
        /// <summary>
        /// Also decides whether banners are used: when true, BannerAllowed is false and banners are
        /// handled by a null manager.
        /// </summary>
        protected readonly bool UseManualInterstitial;

        #region Abstract Methods

        protected abstract IInterstitialAdManager MakeInterstitialAdManager(IAdsDisplayManager adsDisplayManager,
            InterstitialAdControllerList interstitialAdControllerList);

        protected abstract bool TestMode { get; }
        protected abstract int[] AutoLoadBannerAdsInScenes { get; }
        protected abstract double AdsBlockingPeriodInMilliseconds { get; }
        protected abstract double InterstitialAdsReloadDelayInMilliseconds { get; }

        #endregion

        protected AdvertisingManagerBase(
            IAdNetworkListProvider adNetworkListProvider,
            bool landscapeOrientation,
            bool useManualInterstitial)
        {
            if (adNetworkListProvider == null)
            {
                throw new ArgumentNullException("adNetworkListProvider");
            }
            this.adNetworkListProvider = adNetworkListProvider;
            this.landscapeOrientation = landscapeOrientation;
            UseManualInterstitial = useManualInterstitial;
            // Reads the abstract TestMode from the base constructor, so a subclass override runs
            // before the subclass's own constructor body and cannot rely on fields that body sets.
            SetTestMode();
        }

        private void SetTestMode()
        {
            foreach (IAdNetwork adNetwork in adNetworkListProvider.AdNetworks)
            {
                adNetwork.SetTestMode(TestMode);
            }
        }

        public void Init()
        {
            BannerAdControllerList bannerAdControllerList = MakeAdNetworksBannerAdControllersList();
            InterstitialAdControllerList interstitialAdControllerList = MakeAdNetworksInterstitialAdControllersList();
            // This single display manager is shared, so enabling, disabling or blocking ads
            // affects banners and interstitials together.
            AdsDisplayManager = MakeAdsDisplayManager();
            BannerAdManager = MakeBannerAdManager(AdsDisplayManager, bannerAdControllerList);
            InterstitialAdManager = MakeInterstitialAdManager(AdsDisplayManager, interstitialAdControllerList);
        }

        private BannerAdControllerList MakeAdNetworksBannerAdControllersList()
        {
            IList<IBannerAdController> bannerAdControllerList= new List<IBannerAdController>();
            // List order follows BannerPriorityAdNetworks, which is the order BannerAdManager
            // falls back through. Each network must have its BannerAdControllerProvider set.
            foreach (IAdNetwork adNetwork in adNetworkListProvider.BannerPriorityAdNetworks)
            {
                IBannerAdControllerProvider bannerAdControllerProvider = adNetwork.BannerAdControllerProvider;
                bannerAdControllerList.Add(bannerAdControllerProvider.MakeBannerAdController(landscapeOrientation));
            }
            return new BannerAdControllerList(bannerAdControllerList);
        }

        private InterstitialAdControllerList MakeAdNetworksInterstitialAdControllersList()
        {
            IList<IInterstitialAdController> interstitialAdControllerList = new List<IInterstitialAdController>();
            foreach (IAdNetwork adNetwork in adNetworkListProvider.InterstitialPriorityAdNetworks)
            {
                IInterstitialAdControllerProvider interstitialAdControllerProvider =
                    adNetwork.InterstitialAdControllerProvider;
                interstitialAdControllerList.Add(interstitialAdControllerProvider.MakeInterstitialAdController());
            }
            return new InterstitialAdControllerList(interstitialAdControllerList);
        }

        #region Ad Manager Creation

        private IAdsDisplayManager MakeAdsDisplayManager()
        {
            return new AdsDisplayManager(AdsBlockingPeriodInMilliseconds);
        }

        private IBannerAdManager MakeBannerAdManager(IAdsDisplayManager adsDisplayManager, BannerAdControllerList bannerAdControllerList)
        {
            if (BannerAllowed)
            {
                return new BannerAdManager(adsDisplayManager, bannerAdControllerList, AutoLoadBannerAdsInScenes);
            }
            // With UseManualInterstitial true, every banner call goes to NullBannerAdManager.
            return new NullBannerAdManager();
        }
        #endregion

        #region IAdvertisingManager Interstitial Ads

        public void ShowInterstitialAd()
        {
            // Checked here and again by the manager, which shows only an ad that is already
            // loaded.
            if (AdsDisplayManager.ShouldDisplayAds)
            {
                InterstitialAdManager.ShowInterstitialAd();
            }
        }

        #endregion

        #region IAdvertisingManager Banner Ads

        public void OnLevelWasLoaded(int level)
        {
            BannerAdManager.OnLevelWasLoaded(level);
        }

        public void OnApplicationPause(bool applicationPaused)
        {
            BannerAdManager.OnApplicationPause(applicationPaused);
        }

        #endregion

        #region API Methods

        public void EnableAllAds (bool reload = true)
        {
            AdsDisplayManager.EnableAllAds ();
            // Only the interstitial manager is asked to load here; banner loading is not started
            // by this call.
            if (reload) 
            {
                InterstitialAdManager.TryLoadAd ();
            }
        }

        public void DisableAllAds ()
        {
            AdsDisplayManager.DisableAllAds ();
        }

        public void DisableBlockingPeriod()
        {
            AdsDisplayManager.DisableBlockingPeriod();
        }

        public void ShowBanner()
        {
            BannerAdManager.ShowBanner();
        }

        public void HideBanner()
        {
            BannerAdManager.HideBanner();
        }

        public bool BannerAllowed
        {
            get { return !UseManualInterstitial; }
        }
        #endregion

        #region IAdNetworkManager implementation

        public IAdsDisplayManager AdsDisplayManager { get; private set; }

        public IBannerAdManager BannerAdManager { get; private set; }

        public IInterstitialAdManager InterstitialAdManager { get; private set; }

        public IBannerAdController CurrentBannerAdController
        {
            get { return BannerAdManager.CurrentBannerAdController; }
        }

        public IInterstitialAdController CurrentInterstitialAdController
        {
            get { return InterstitialAdManager.CurrentInterstitialAdController; }
        }

        #endregion
    }
}
