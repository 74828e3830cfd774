/*
 * Factory producing a new interstitial controller, taking no arguments.
 */
using QuaneLio.Common.Advertising.API;

namespace QuaneLio.Common.Advertising.API
{
	public  interface IInterstitialAdControllerProvider
	{
        IInterstitialAdController MakeInterstitialAdController();
    }
}
