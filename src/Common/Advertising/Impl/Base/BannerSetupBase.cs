namespace QuaneLio.Common.Advertising.Impl.Base
{
    /// <summary>
    /// Super class for BannerAdsSetups
    /// </summary>
	public abstract class BannerSetupBase
	{
        /// <summary>
        /// Creates a BannerSetup Object with a screen orientation
        /// </summary>
        /// <param name="landscape">true if the orientation is Landscape, false if Portrait</param>
		protected BannerSetupBase(bool landscape)
		{
			// Fixed for the life of the setup; a change of orientation needs a new object.
			Landscape = landscape;
		}

        /// <summary>
        /// True if the orientation is Landscape, false if Portrait
        /// </summary>
        /// <value>
        /// To be accesed only from inheritance
        /// <see langword="protected"/>
        /// </value>
        protected readonly bool Landscape;
	}
}
