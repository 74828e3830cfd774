/*
 * Describes which optional UI parts a screen class shows: banner ads, the time bar and menus with
 * gold dragons. Each subclass hard-codes all three answers. Normal screens show none, large and
 * web player screens show the time bar and gold-dragon menus without banners, and tablets show all
 * three.
 */
namespace QuaneLio.Games.CasualMahjong.Display
{
    /// <summary>
    /// Callers read the flags through this base type; DisplaySettingsFactory picks the subclass.
    /// </summary>
    public abstract class DisplaySettings
    {
        protected DisplaySettings()
        {
        }

        public abstract bool ShouldDisplayBannerAds { get; }

        public abstract bool ShouldDisplayTimeBar { get; }

        public abstract bool ShouldDisplayMenusWithGoldDragons { get; }
    }

    /// <summary>
    /// Returned for non-tablet screens 480 wide or less; every feature is off.
    /// </summary>
    public class NormalScreenDisplaySettings : DisplaySettings
    {
        public NormalScreenDisplaySettings() : base()
        {
        }

        public override bool ShouldDisplayBannerAds
        {
            get { return false; }
        }

        public override bool ShouldDisplayTimeBar
        {
            get { return false; }
        }

        public override bool ShouldDisplayMenusWithGoldDragons
        {
            get { return false; }
        }
    }

    /// <summary>
    /// Gives the same answers as WebPlayerDisplaySettings; the two differ only in which factory
    /// branch returns them.
    /// </summary>
    public class LargeDisplaySettings : DisplaySettings
    {
        public LargeDisplaySettings() : base()
        {
        }

        public override bool ShouldDisplayBannerAds
        {
            get { return false; }
        }

        public override bool ShouldDisplayTimeBar
        {
            get { return true; }
        }

        public override bool ShouldDisplayMenusWithGoldDragons
        {
            get { return true; }
        }
    }

    public class WebPlayerDisplaySettings : DisplaySettings
    {
        public WebPlayerDisplaySettings() : base()
        {
        }

        public override bool ShouldDisplayBannerAds
        {
            get { return false; }
        }

        public override bool ShouldDisplayTimeBar
        {
            get { return true; }
        }

        public override bool ShouldDisplayMenusWithGoldDragons
        {
            get { return true; }
        }
    }

    public class TabletDisplaySettings : DisplaySettings
    {
        public TabletDisplaySettings() : base()
        {
        }

        /// <summary>
        /// Tablets are the only variant that shows banner ads.
        /// </summary>
        public override bool ShouldDisplayBannerAds
        {
            get { return true; }
        }

        public override bool ShouldDisplayTimeBar
        {
            get { return true; }
        }

        public override bool ShouldDisplayMenusWithGoldDragons
        {
            get { return true; }
        }
    }
}
