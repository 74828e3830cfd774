/*
 * Banner manager that reports no ad: IsAdLoaded and IsAdImpressionVisible are false, IsAdUnloaded
 * is true, and the show, hide and lifecycle callbacks do nothing. Its one controller is created
 * lazily with a fresh NullAdNetwork and is returned both as CurrentBannerAdController and as the
 * generic CurrentAdController.
 */
using QuaneLio.Common.Advertising.API;

namespace QuaneLio.Common.Advertising.Impl.Null
{
    public class NullBannerAdManager : IBannerAdManager 
    {
        #region Private fields

        private IBannerAdController _nullBannerAdController;

        #endregion

        #region Public constructors

        public NullBannerAdManager()
        {
        }

        #endregion

        #region IAdManager implementation

        public void OnLevelWasLoaded(int level)
        {
        }

        public void OnApplicationPause(bool applicationPaused)
        {
        }

        #endregion

        #region IBannerAdManager implementation

        /// <summary>
        /// Plain storage; starts as null and nothing in this class reads it.
        /// </summary>
        public int[] AutoLoadBannerAdsInScenes
        {
            get;
            set;
        }

        public IBannerAdController CurrentBannerAdController
        {
            get
            {
                // Built once and cached, so both controller properties return the same object.
                if (_nullBannerAdController == null) { _nullBannerAdController = new NullBannerAdController(new NullAdNetwork()); }

                return _nullBannerAdController;
            }
        }

        public bool IsAdImpressionVisible
        {
            get { return false; }
        }

        public bool IsAdLoaded
        {
            get { return false; }
        }

        public bool IsAdUnloaded
        {
            get { return true; }
        }

        public IAdController CurrentAdController
        {
            get { return CurrentBannerAdController; }
        }

        public void ShowBanner()
        {
        }

        public void HideBanner()
        {
        }

        #endregion
    }
}
