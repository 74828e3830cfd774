/*
 * Banner callbacks: ad received, failure with an error string, app left, shown, hidden.
 */
namespace QuaneLio.Common.Advertising.API
{
    public interface IBannerAdControllerDelegate : IAdControllerDelegate
    {
        void OnReceiveAd();

        void OnFailedToReceiveAd(string err);

        void OnLeaveApplication();

        void OnAdShown();

        void OnAdHidden();
    }
}
