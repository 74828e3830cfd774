/*
 * Title, success, failure and OK text strings for a promo.
 */
namespace QuaneLio.Common.Promo.API {
    
    public interface IPromoStringHelper {

        string TitleText { get; }
        string SuccessText { get; }
        string FailureText { get; }
        string OkText { get; }
    }
}
