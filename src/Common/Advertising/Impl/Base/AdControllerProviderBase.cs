using System;
using QuaneLio.Common.Advertising.API;

namespace QuaneLio.Common.Advertising.Impl.Base
{
    /// <summary>
    /// Base class for AdNetworkProviders.
    /// Defines a AdNetwork within a protected constructor.
    /// </summary>
    public abstract class AdControllerProviderBase
    {
        /// <summary>
        /// Ad Network to be accessed from inheritance
        /// <see langword="protected"/>
        /// </summary>
        protected readonly IAdNetwork AdNetwork;

        /// <summary>
        /// Sets the AdNetwork.
        /// </summary>
        /// <param name="adNetwork">Ad Network</param>
        protected AdControllerProviderBase(IAdNetwork adNetwork)
        {
            // Rejects null so that subclasses can use AdNetwork without checking it.
            if (adNetwork == null)
            {
                throw new ArgumentNullException("adNetwork");
            }
            AdNetwork = adNetwork;
        }
    }
}
