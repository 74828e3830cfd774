/*
 * Banner controller whose load, show, hide and destroy steps are empty overrides of
 * BannerAdControllerBase, so any flow driven by the base class runs without touching a real
 * banner.
 */
using QuaneLio.Common.Advertising.API;
using QuaneLio.Common.Advertising.Impl.Base;
using UnityEngine;

namespace QuaneLio.Common.Advertising.Impl.Null
{
    public class NullBannerAdController : BannerAdControllerBase
    {
        #region Public constructors

        public NullBannerAdController(IAdNetwork adNetwork) 
            : base(adNetwork)
        {
        }
            
        #endregion

        #region Protected methods

        protected override void LoadBannerAd()
        {
        }

        protected override void ShowBannerAd()
        {
        }

        protected override void HideBannerAd()
        {
        }

        protected override void DestroyBannerAd()
        {
        }

        #endregion

        #region Public methods

        public override Vector2 GetBannerAdSize()
        {
            // Zero width and height, since no banner is ever created.
            return default(Vector2);
        }

        #endregion
    }
}
