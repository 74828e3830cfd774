using System.Collections.Generic;
using System.Linq;
using QuaneLio.Common.Advertising.API;

namespace QuaneLio.Common.Advertising.AdLists.Impl
{
    /// <summary>
    /// Interstitial ad controller list.
    /// List of <see cref="IInterstitialAdController"/>.
    /// </summary>
    public class InterstitialAdControllerList : AdControllerList 
    {
        /// <summary>
		/// Initializes a new instance of the <see cref="QuaneLio.Common.Advertising.AdLists.Impl.InterstitialAdControllerList"/> class.
		/// </summary>
		/// <param name="interstitialAdControllers">Interstitial ad controllers.</param>
        public InterstitialAdControllerList(IList<IInterstitialAdController> interstitialAdControllers) 
            : base(interstitialAdControllers.Cast<IAdController>().ToList()) {}

        /// <summary>
		/// Gets the current ad controller.
		/// </summary>
		/// <value>The current ad controller.</value>
        public new IInterstitialAdController CurrentAdController
        {
            get 
            {
                // The base list holds only interstitial controllers here, so this cast yields null
                // only when no current controller has been set yet.
                return base.CurrentAdController as IInterstitialAdController;
            }
        }
    }
}
