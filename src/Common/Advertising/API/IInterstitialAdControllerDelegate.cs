/*
 * Interstitial callbacks: ad received, failure with an error string, screen presented, clicked and
 * dismissed.
 */
namespace QuaneLio.Common.Advertising.API
{
    public interface IInterstitialAdControllerDelegate : IAdControllerDelegate
    {
        void HandleReceiveAdInterstitial();

        void HandleFailedToReceiveAdInterstitial(string err);

        void HandlePresentScreenInterstitial();

        void HandleClickedInterstitial();

        void HandleDismissScreenInterstitial();
    }
}
