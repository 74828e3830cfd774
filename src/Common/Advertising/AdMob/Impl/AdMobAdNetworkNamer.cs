namespace QuaneLio.Common.Advertising.AdMob.Impl
{
    /// <summary>
    /// Ad mob ad network namer.
    /// </summary>
    public class AdMobAdNetworkNamer 
    {
        /// <summary>
        /// The name.
        /// </summary>
        public const string Name = "AdMob";
    }
}
