/*
 * Common base for ad controllers: it holds the non-null ad network the controller belongs to and a
 * settable delegate that receives its callbacks, and subclasses report which advertisement type
 * they serve.
 */
using System;
using QuaneLio.Common.Advertising.API;

namespace QuaneLio.Common.Advertising.Impl.Base
{
    public abstract class AdControllerBase : IAdController
    {
        private readonly IAdNetwork adNetwork;

        protected AdControllerBase(IAdNetwork adNetwork)
        {
            if (adNetwork == null)
            {
                throw new ArgumentNullException("adNetwork");
            }
            this.adNetwork = adNetwork;
        }

        #region IAdController Member

        public IAdNetwork AdNetwork
        {
            get { return adNetwork; }
        }

        public IAdControllerDelegate Delegate { get; set; }

        #endregion

        public abstract AdvertisementType AdvertisementType { get; }
    }
}
