/*
 * Display flags for banner ads, the time bar and gold-dragon menus, built by a factory either with
 * no arguments or from tablet, web-player and screen-width inputs.
 */
namespace QuaneLio.MahjongBase.Display {

    public interface IDisplaySettings {

        bool ShouldDisplayBannerAds { get; }
        bool ShouldDisplayTimeBar { get; }
        bool ShouldDisplayMenusWithGoldDragons { get; }
    }

    public interface IDisplaySettingsFactory {
        IDisplaySettings MakeDisplaySettings();
        IDisplaySettings MakeDisplaySettings(bool isTablet, bool isWebPlayerPlatform, int screenWidth);
    }
}
