/*
 * Interstitial manager that never loads or shows an ad: TryLoadAd and ShowInterstitialAd are
 * empty, IsAdLoaded and IsAdImpressionVisible are false and IsAdUnloaded is true. Its controller
 * is built lazily with a fresh NullAdNetwork and cached, and CurrentAdController returns that same
 * object.
 */
using System;
using QuaneLio.Common.Advertising.API;

namespace QuaneLio.Common.Advertising.Impl.Null
{
    public class NullInterstitialAdManager : IInterstitialAdManager
    {
        #region Private fields

        IInterstitialAdController _nullInterstitialAdController;

        #endregion

        #region Public constructors

        public NullInterstitialAdManager()
        {
        }

        #endregion

        #region IInterstitialAdManager implementation

        /// <summary>
        /// The three interstitial events are declared for the interface but never raised here, so
        /// handlers attached to them never run.
        /// </summary>
        public event EventHandler PresentScreenInterstitial;

        public event EventHandler DismissScreenInterstitial;

        public event EventHandler ClickedInterstitial;

        #endregion

        #region IAdManager implementation

        public bool IsAdImpressionVisible
        {
            get { return false; }
        }
            
        #endregion

        #region Public methods

        public void TryLoadAd()
        {
        }
            
        public void ShowInterstitialAd()
        {
        }

        #endregion

        #region Public properties

        public IInterstitialAdController CurrentInterstitialAdController
        {
            get
            {
                // Created on first read and reused on every later read.
                if (_nullInterstitialAdController == null) { _nullInterstitialAdController = new NullInterstitialAdController(new NullAdNetwork()); }

                return _nullInterstitialAdController;
            }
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
            get { return CurrentInterstitialAdController; }
        }
        #endregion
    }
}
