using QuaneLio.Common.Advertising.Impl.Base;

namespace QuaneLio.Common.Advertising.AdMob.Impl
{
	/// <summary>
	/// AD mob banner setup.
	/// </summary>
	public abstract class AdMobBannerSetup : BannerSetupBase 
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="QuaneLio.Common.Advertising.AdMob.Impl.AdMobBannerSetup"/> class.
		/// </summary>
		/// <param name="landscape">If set to <c>true</c> landscape.</param>
		protected AdMobBannerSetup(bool landscape) : base(landscape) { }

		/// <summary>
		/// Gets the type of the banner ad.
		/// </summary>
		/// <value>The type of the banner ad.</value>
		public virtual AdmobAd.BannerAdType BannerAdType
		{
			get
			{
				// Subclasses may override this to pick another banner size.
				return AdmobAd.BannerAdType.BANNER;
			}
		}

		/// <summary>
		/// Gets the type of the ad layout.
		/// </summary>
		/// <value>The type of the ad layout.</value>
		public virtual AdmobAd.AdLayout AdLayout
		{
			get
			{
                // Defaults to portrait bottom regardless of the landscape flag unless a subclass
                // overrides it.
                return AdmobAd.AdLayout.LAYOUT_PORTRAIT_BOTTOM;
			}
		}
	}
}
