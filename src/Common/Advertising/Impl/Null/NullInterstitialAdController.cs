/*
 * Interstitial controller whose load and show steps are empty overrides of
 * InterstitialAdControllerBase, so nothing is fetched or displayed.
 */
using QuaneLio.Common.Advertising.API;
using QuaneLio.Common.Advertising.Impl.Base;

namespace QuaneLio.Common.Advertising.Impl.Null
{
    public class NullInterstitialAdController : InterstitialAdControllerBase
    {
        #region Public constructors

        public NullInterstitialAdController(IAdNetwork adNetwork) 
            : base(adNetwork)
        {
        }
            
        #endregion

        #region Public methods

        public override bool BackButtonHandled()
        {
            // Reports the back button as not handled, leaving the press to other handlers.
            return false;
        }
        #endregion

        #region Protected methods

        protected override void LoadInterstitialAd()
        {
        }

        protected override void ShowInterstitialAd()
        {
        }

        #endregion
    }
}
