/*
 * Factory making a banner controller for landscape or non-landscape orientation.
 */
using QuaneLio.Common.Advertising.API;

namespace QuaneLio.Common.Advertising.API
{
	public  interface IBannerAdControllerProvider
	{
        IBannerAdController MakeBannerAdController(bool landscapeOrientation);
    }
}
