/*
 * Each text is looked up through the locale helper on every read, and nothing is cached here. Only
 * the message takes an argument: the application name given at construction.
 */
using QuaneLio.Common.Localization;
using QuaneLio.Common.Rating.API.UI;

namespace QuaneLio.Common.Rating.Impl.UI
{
    /// <summary>
    /// Rating window texts from the strings file; the message names the application.
    /// </summary>
    public class RatingWindowStringProvider : IRatingWindowStringProvider
    {
        private readonly ILocaleHelper localeHelper;
        private readonly string appName;

        public RatingWindowStringProvider(ILocaleHelper localeHelper, string appName)
        {
            this.localeHelper = localeHelper;
            this.appName = appName;
        }

        public string Title
        {
            get { return localeHelper.GetText("RateTitle"); }
        }

        public string Message
        {
            // appName is the one argument handed to the format.
            get { return localeHelper.Format("RateMessageForApp_0_", appName); }
        }

        public string AcceptButton
        {
            get { return localeHelper.GetText("RateAccept"); }
        }

        public string RemindButton
        {
            get { return localeHelper.GetText("RateRemind"); }
        }

        public string DeclineButton
        {
            get { return localeHelper.GetText("RateDecline"); }
        }
    }
}
