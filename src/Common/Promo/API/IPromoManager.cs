/*
 * Promo with TryActivate taking an info string; it extends the promo text provider.
 */
namespace QuaneLio.Common.Promo.API {
    
    public interface IPromoManager: IPromoStringHelper {
        bool CanBeActivated { get; }
        bool IsActivated { get; }
        bool TryActivate(string info);
        LorvoVanPromoNumber PromoNumber { get; }
    }
}
