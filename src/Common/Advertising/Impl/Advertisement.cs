using QuaneLio.Common.Advertising.API;
using System;

namespace QuaneLio.Common.Advertising.Impl
{
    /// <summary>
    /// Represents an Advertisement which is characterized by the the <see cref="IAdNetwork"/> that serves it and the type of the Advertisement
    /// </summary>
    public class Advertisement : IAdvertisement
    {
        private readonly AdvertisementType type;
        private readonly IAdNetwork adNetwork;

        /// <summary>
		/// Initializes a new instance of the <see cref="QuaneLio.Common.Advertising.Impl.Advertisement"/> class.
		/// </summary>
		/// <param name="type">The type of the <see cref="Advertisement"/>, as defined by the <see cref="AdvertisementType"/> enumeration</param>
		/// <param name="adNetwork">The <see cref="IAdNetwork"/> that is responsible for serving this <see cref="Advertisement"/></param>
		public Advertisement(IAdNetwork adNetwork, AdvertisementType type)
        {
            if (adNetwork == null)
            {
                // Every advertisement must name its serving network.
                throw new ArgumentNullException("adNetwork");
            }

            this.adNetwork = adNetwork;
            this.type = type;
        }

        /// <summary>
		/// Gets the type of this <see cref="Advertisement"/>.
		/// </summary>
		/// <value>The type.</value>
        public AdvertisementType Type
        {
            get
            {
                return type;
            }
        }

        /// <summary>
		/// Gets the <see cref="IAdNetwork"/> responsible for serving this <see cref="Advertisement"/>
		/// </summary>
		/// <value>The ad network.</value>
        public IAdNetwork AdNetwork
        {
            get
            {
                return adNetwork;
            }
        }
    }
}
