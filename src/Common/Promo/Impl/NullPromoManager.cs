/*
 * Promo manager and string helper that offers no promotion: every text is empty, nothing can be
 * activated, TryActivate returns false for any input, and PromoNumber is None.
 */
using QuaneLio.Common.Promo.API;

namespace QuaneLio.Common.Promo.Impl
{
    public sealed class NullPromoManager : IPromoManager, IPromoStringHelper
    {
        public string TitleText { get { return string.Empty; } }

        public string SuccessText { get { return string.Empty; } }

        public string FailureText { get { return string.Empty; } }

        public string OkText { get { return string.Empty; } }

        public bool CanBeActivated { get { return false; } }

        public bool IsActivated { get { return false; } }

        public bool TryActivate(string info) { return false; }
        
        public LorvoVanPromoNumber PromoNumber { get { return LorvoVanPromoNumber.None; } }
    }
}
