/*
 * Factory base for interstitial controllers; AdvertisingManagerBase calls
 * MakeInterstitialAdController once for each network during Init.
 */
using QuaneLio.Common.Advertising.API;


namespace QuaneLio.Common.Advertising.Impl.Base
{
    public abstract class InterstitialAdControllerProviderBase : AdControllerProviderBase, IInterstitialAdControllerProvider
    {
        protected InterstitialAdControllerProviderBase(IAdNetwork adNetwork) : base(adNetwork)
        {
        }

        public abstract IInterstitialAdController MakeInterstitialAdController();
    }
}
