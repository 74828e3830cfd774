/*
 * Shared base for promo managers. The four display texts are forwarded to an injected string
 * helper, while activation state, the activation attempt and the promo number are left to
 * subclasses.
 */
using System;
using QuaneLio.Common.Promo.API;

namespace QuaneLio.Common.Promo.Impl
{
    public abstract class PromoManagerBase : IPromoManager, IPromoStringHelper
    {
        private IPromoStringHelper promoStringHelper;

        protected PromoManagerBase(IPromoStringHelper promoStringHelper)
        {
            if (promoStringHelper == null)
            {
                throw new ArgumentNullException("promoStringHelper");
            }
            this.promoStringHelper = promoStringHelper;
        }

        public string TitleText { get { return promoStringHelper.TitleText; } }

        public string SuccessText { get { return promoStringHelper.SuccessText; } }

        public string FailureText { get { return promoStringHelper.FailureText; } }

        public string OkText { get { return promoStringHelper.OkText; } }

        public abstract bool CanBeActivated { get; }

        /// <summary>
        /// The setter is protected, so only subclasses change the activation state.
        /// </summary>
        public abstract bool IsActivated { get; protected set; }

        public abstract bool TryActivate(string info);
        
        public abstract LorvoVanPromoNumber PromoNumber { get; }
    }
}
