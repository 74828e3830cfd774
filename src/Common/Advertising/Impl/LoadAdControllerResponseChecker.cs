using QuaneLio.Common.Advertising.API;

namespace QuaneLio.Common.Advertising.Impl
{
    /// <summary>
    /// Load ad controller response checker.
    /// </summary>
    public class LoadAdControllerResponseChecker : AdControllerResponseChecker 
    {
        /// <summary>
        /// Loading gets a longer window than showing, since a network fetch can take up to a minute
        /// before the controller is treated as unresponsive.
        /// </summary>
        private const float maxLoadDelayTimeoutInSeconds = 60f;

        /// <summary>
        /// Initializes a new instance of the <see cref="QuaneLio.Common.Advertising.Impl.LoadAdControllerResponseChecker"/> class.
        /// </summary>
        /// <param name="aDelegate">A delegate.</param>
        /// <param name="adController">Ad controller.</param>
        public LoadAdControllerResponseChecker(IAdControllerResponseCheckerDelegate aDelegate, IAdController adController) 
            : base(aDelegate, adController, maxLoadDelayTimeoutInSeconds) { }
    }
}
