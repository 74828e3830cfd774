using QuaneLio.Common.Advertising.API;
using QuaneLio.Common.Advertising.Impl.Base;

namespace QuaneLio.Common.Advertising.AdMob.Impl
{
	/// <summary>
	/// Ad mob medium banner ad controller provider.
	/// </summary>
	public class AdMobMediumBannerAdControllerProvider : InterstitialAdControllerProviderBase
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="QuaneLio.Common.Advertising.AdMob.Impl.AdMobMediumBannerAdControllerProvider"/> class.
		/// </summary>
		/// <param name="adNetwork">Ad network.</param>
		public AdMobMediumBannerAdControllerProvider(IAdNetwork adNetwork) : base(adNetwork) { }

		/// <summary>
		/// Makes the interstitial ad controller.
		/// </summary>
		/// <returns>The interstitial ad controller.</returns>
		public override IInterstitialAdController MakeInterstitialAdController()
		{
			return new AdMobMediumBannerAdController(AdNetwork);
		}
	}
}
