/*
 * Concrete interstitial manager with no behaviour of its own; loading, showing, freezing time and
 * reloading after the given delay all come from FullscreenAdManagerBase.
 */
using QuaneLio.Common.Advertising.API;
using QuaneLio.Common.Advertising.AdLists.Impl;
using QuaneLio.Common.Advertising.Impl.Base;

namespace QuaneLio.Common.Advertising.Impl
{
    public class InterstitialAdManager : FullscreenAdManagerBase
    {
        public InterstitialAdManager(IAdsDisplayManager adsDisplayManager, InterstitialAdControllerList interstitialAdControllerList,
            double reloadDelayInMilliseconds) 
            : base(adsDisplayManager, interstitialAdControllerList, reloadDelayInMilliseconds)
        {
        }
    }
}
