/*
 * Title and message text for the ad-free alert.
 */
namespace QuaneLio.Common.Feedback {
    
    public interface IAdFeedbackStringProvider {
        string AdFreeAlertTitle { get; }
        string AdFreeAlertMessage { get; }
    }
}
