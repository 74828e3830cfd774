/*
 * Supplies three ad network lists: every network, plus separate priority lists for banners and
 * interstitials.
 */
using QuaneLio.Common.Advertising.API;
using System.Collections.Generic;

namespace QuaneLio.Common.Advertising.API
{
	public interface IAdNetworkListProvider
	{
		IList<IAdNetwork> AdNetworks { get; }

		IList<IAdNetwork> BannerPriorityAdNetworks{ get; }

		IList<IAdNetwork> InterstitialPriorityAdNetworks { get; }
	}
}
