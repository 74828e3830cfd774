using QuaneLio.Common.Advertising.API;
using System.Collections.Generic;
using System.Linq;

namespace QuaneLio.Common.Advertising.AdLists.Impl
{
    /// <summary>
    /// Banner ad controller list.
    /// List of <see cref="IBannerAdController"/>.
    /// </summary>
    public class BannerAdControllerList : AdControllerList 
    {
        /// <summary>
		/// Initializes a new instance of the <see cref="QuaneLio.Common.Advertising.AdLists.Impl.BannerAdControllerList"/> class.
		/// </summary>
		/// <param name="bannerAdControllers">Banner ad controllers.</param>
        public BannerAdControllerList(IList<IBannerAdController> bannerAdControllers) 
            : base(bannerAdControllers.Cast<IAdController>().ToList()) {}

        /// <summary>
		/// Gets the current ad controller.
		/// </summary>
		/// <value>The current ad controller.</value>
        public new IBannerAdController CurrentAdController
        {
            get 
            {
                // The list was built only from banner controllers, so the cast succeeds; it is
                // null only before Init.
                return base.CurrentAdController as IBannerAdController;
            }
        }
    }
}
