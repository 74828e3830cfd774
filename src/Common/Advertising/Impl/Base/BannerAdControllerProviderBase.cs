using QuaneLio.Common.Advertising.API;

namespace QuaneLio.Common.Advertising.Impl.Base
{
    /// <summary>
    /// Base class for BannerAd Controller Providers.
    /// Implements <see cref="IBannerAdControllerProvider">BannerAdControllerProvider</see>.
    /// </summary>
    public abstract class BannerAdControllerProviderBase : AdControllerProviderBase, IBannerAdControllerProvider
    {
        protected BannerAdControllerProviderBase(IAdNetwork adNetwork) : base(adNetwork)
        {
        }

        /// <summary>
        /// Creates a Banner
        /// </summary>
        /// <param name="landscapeOrientation">True if the ad must render in Landscape.</param>
        /// <returns>A <see cref="IBannerAdController">BannerVisualAdController</see></returns>
        public abstract IBannerAdController MakeBannerAdController(bool landscapeOrientation);
    }
}
