using QuaneLio.Common.Advertising.API;
using QuaneLio.Common.Advertising.Impl.Base;

namespace QuaneLio.Common.Advertising.AdMob.Impl
{
    /// <summary>
    /// Ad mob banner ad controller provider.
    /// </summary>
	public abstract class AdMobBannerAdControllerProvider : BannerAdControllerProviderBase
	{
		/// <summary>
		/// Make a banner setup.
		/// </summary>
		/// <param name="landscapeOrientation">If set to <c>true</c> landscape orientation.</param>
		/// <returns>The banner setup.</returns>
		protected abstract AdMobBannerSetup MakeBannerSetup(bool landscapeOrientation);
		
		/// <summary>
		/// Initializes a new instance of the <see cref="QuaneLio.Common.Advertising.AdMob.Impl.AdMobBannerAdControllerProvider"/> class.
		/// </summary>
		/// <param name="adNetwork">Ad network.</param>
		protected AdMobBannerAdControllerProvider(IAdNetwork adNetwork) : base(adNetwork) {}

        /// <summary>
		/// Makes the banner ad controller.
		/// </summary>
		/// <returns>The banner ad controller.</returns>
		/// <param name="landscapeOrientation">If set to <c>true</c> landscape orientation.</param>
		public override IBannerAdController MakeBannerAdController(bool landscapeOrientation)
        {
			// A fresh setup is made for each call, so orientation is fixed per controller.
			return new AdMobBannerAdController(AdNetwork, MakeBannerSetup(landscapeOrientation));
		}
	}
}
