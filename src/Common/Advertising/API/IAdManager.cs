/*
 * Shared ad-manager queries: two load-state flags and the controller currently in use.
 */
using QuaneLio.Common.Advertising.Impl;
using QuaneLio.Common.Advertising.API;

namespace QuaneLio.Common.Advertising.API
{
	public interface IAdManager
    {
		bool IsAdLoaded { get; }

		bool IsAdUnloaded { get; }

        IAdController CurrentAdController { get; }
    }
}
