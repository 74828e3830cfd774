/*
 * Ad network contract: agent setup, a test-mode switch, a name, and factories for banner and
 * interstitial controllers.
 */
namespace QuaneLio.Common.Advertising.API
{
	public interface IAdNetwork
	{
        void InitAdAgent();

		void SetTestMode(bool testMode);

		string Name { get; }

		IBannerAdControllerProvider BannerAdControllerProvider { get; }

		IInterstitialAdControllerProvider InterstitialAdControllerProvider { get; }
	}
}
