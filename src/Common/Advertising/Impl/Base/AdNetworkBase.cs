/*
 * Base for ad networks: InitAdAgent and SetTestMode call the network-specific abstract methods and
 * log any exception instead of throwing, so AdvertisingManagerBase's test-mode loop over all
 * networks carries on past a failing one. The two provider properties supply the controller
 * factories that AdvertisingManagerBase calls during Init.
 */
using System;
using QuaneLio.Common.Advertising.API;
using QuaneLio.Common.Utils;

namespace QuaneLio.Common.Advertising.Impl.Base
{
    public abstract class AdNetworkBase : IAdNetwork
    {
        #region IAdNetwork Member

        abstract public string Name { get; }

        public void InitAdAgent()
        {
            try
            {
                InitAdNetworkAgent();
            }
            catch (Exception e)
            {
                ExceptionLogger.Log(e);
            }
        }
        public void SetTestMode(bool testMode)
        {
            try
            {
                SetTestModeAds(testMode);
            }
            catch (Exception e)
            {
                ExceptionLogger.Log(e);
            }
        }

        abstract protected void InitAdNetworkAgent();

        abstract protected void SetTestModeAds(bool testMode);

        public IBannerAdControllerProvider BannerAdControllerProvider { get; set; }

        public IInterstitialAdControllerProvider InterstitialAdControllerProvider { get; set; }

        #endregion

        protected AdNetworkBase()
        {
        }
    }
}
