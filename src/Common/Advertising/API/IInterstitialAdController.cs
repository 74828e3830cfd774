/*
 * Interstitial controller that loads and shows an ad and answers back-button presses.
 */
using QuaneLio.Common.Advertising.Impl;

namespace QuaneLio.Common.Advertising.API
{
    public interface IInterstitialAdController : IAdBackButtonHandler,IAdController
    {
        void LoadInterstitial();

        void ShowInterstitial();
    }
}
