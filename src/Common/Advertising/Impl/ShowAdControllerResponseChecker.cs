using QuaneLio.Common.Advertising.API;

namespace QuaneLio.Common.Advertising.Impl
{
	/// <summary>
	/// Show ad controller response checker.
	/// </summary>
	public class ShowAdControllerResponseChecker : AdControllerResponseChecker 
	{
		/// <summary>
		/// Showing a loaded ad should be quick, so 15 seconds without a response counts as not
		/// responding.
		/// </summary>
		private const float maxShowDelayTimeoutInSeconds = 15f;

		/// <summary>
		/// Initializes a new instance of the <see cref="QuaneLio.Common.Advertising.Impl.ShowAdControllerResponseChecker"/> class.
		/// </summary>
		/// <param name="aDelegate">A delegate.</param>
		/// <param name="adController">Ad controller.</param>
		public ShowAdControllerResponseChecker(IAdControllerResponseCheckerDelegate aDelegate, IAdController adController) 
			: base(aDelegate, adController, maxShowDelayTimeoutInSeconds) {}
	}
}
