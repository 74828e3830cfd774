/*
 * Supplies AdMob ad unit ID strings for banners and interstitials, one each for Android and iOS.
 */
namespace QuaneLio.Common.Advertising.AdMob.API {
    public interface IAdMobUnitIDsProvider
    {
        string AdMobAndroidBannerAdUnitID { get; }

        string AdMobAndroidInterstitialAdUnitID { get; }

        string AdMobiOSBannerAdUnitID { get; }

        string AdMobiOSInterstitialAdUnitID { get; }
    }
}
