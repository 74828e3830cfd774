using QuaneLio.Common.Advertising.API;
using QuaneLio.Common.Advertising.Impl.Base;

namespace QuaneLio.Common.Advertising.AdMob.Impl
{
    /// <summary>
    /// Ad mob interstitial ad controller provider.
    /// </summary>
	public class AdMobInterstitialAdControllerProvider : InterstitialAdControllerProviderBase 
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="QuaneLio.Common.Advertising.AdMob.Impl.AdMobInterstitialAdControllerProvider"/> class.
		/// </summary>
		/// <param name="adNetwork">Ad network.</param>
		public AdMobInterstitialAdControllerProvider(IAdNetwork adNetwork) : base(adNetwork) { }

		/// <summary>
		/// Makes the interstitial ad controller.
		/// </summary>
		/// <returns>The interstitial ad controller.</returns>
		public override IInterstitialAdController MakeInterstitialAdController()
		{
			// Each call creates a new controller that adds another set of static event
			// subscriptions.
			return new AdMobInterstitialAdController(AdNetwork);
		}
	}
}
