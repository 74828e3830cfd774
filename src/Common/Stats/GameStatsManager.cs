using QuaneLio.Common.Advertising.API;
using QuaneLio.Common.App;
using QuaneLio.Common.BL.Impl.SocialFacebook;
using QuaneLio.Common.Promo.API;
using UnityEngine;

namespace QuaneLio.Common.Stats
{
    /// <summary>
    /// Scene component that the game context hands its application, Facebook, ads display and
    /// promo managers to, so the game's state can be looked at from one object.
    /// </summary>
    public class GameStatsManager : MonoBehaviour
    {
        public IApplication CurrentApplication { get; set; }

        public FacebookManager FacebookManager { get; set; }

        public IAdsDisplayManager AdsDisplayManager { get; set; }

        public IPromoManager ActivatedPromoManager { get; set; }
    }
}
