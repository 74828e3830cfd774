/*
 * Callback for being told an ad controller is not responding.
 */
using QuaneLio.Common.Advertising.API;

namespace QuaneLio.Common.Advertising.Impl {
	public interface IAdControllerResponseCheckerDelegate
	{
		void NotifyAdControllerNotResponding();
	}
}
