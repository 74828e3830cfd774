using QuaneLio.Common.Advertising.API;

namespace QuaneLio.Common.Advertising.Impl
{
	/// <summary>
	/// Dismiss ad controller response checker.
	/// </summary>
	public class DismissAdControllerResponseChecker : AdControllerResponseChecker 
	{
		/// <summary>
		/// Dismissal waits on the user closing the ad, so it is allowed the same 60 seconds as a
		/// load.
		/// </summary>
		private const float maxDismissDelayScreenTimeoutInSeconds = 60f;

		/// <summary>
		/// Initializes a new instance of the <see cref="QuaneLio.Common.Advertising.Impl.DismissAdControllerResponseChecker"/> class.
		/// </summary>
		/// <param name="aDelegate">A delegate.</param>
		/// <param name="adController">Ad controller.</param>
		public DismissAdControllerResponseChecker(IAdControllerResponseCheckerDelegate aDelegate, IAdController adController) 
			: base(aDelegate, adController, maxDismissDelayScreenTimeoutInSeconds) { }
	}
}
