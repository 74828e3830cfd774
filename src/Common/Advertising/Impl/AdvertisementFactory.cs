using QuaneLio.Common.Advertising.API;

namespace QuaneLio.Common.Advertising.Impl
{
    /// <summary>
    /// Use this static Helper class to create an <see cref="Advertisement"/> instance
    /// </summary>
    public static class AdvertisementFactory 
    {
        /// <summary>
		/// Creates the <see cref="Advertisement"/>.
		/// </summary>
		/// <returns>The ad.</returns>
		/// <param name="adNetwork">The <see cref="IAdNetwork"/> responsible form serving the <see cref="Advertisement"/></param>
		/// <param name="advertisementType">The type of the ad</param>
        public static IAdvertisement MakeAd(IAdNetwork adNetwork, AdvertisementType advertisementType)
        {
            // Null networks throw from the constructor.
            return new Advertisement(adNetwork, advertisementType);
        }
    }
}
