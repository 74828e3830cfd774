/*
 * Adapts the shared AdmobAd banner to the BannerAdControllerBase lifecycle. The load, show, hide
 * and destroy hooks forward to AdmobAd.Instance(), and the banner type and layout always come from
 * the AdMobBannerSetup given at construction. Banner events from the static AdmobAdAgent are
 * relayed to whichever BannerAdControllerDelegate is set when each event fires.
 */
using QuaneLio.Common.Advertising.API;
using QuaneLio.Common.Advertising.Impl.Base;
using UnityEngine;

namespace QuaneLio.Common.Advertising.AdMob.Impl
{
    /// <summary>
    /// Ad mob banner ad controller.
    /// </summary>
	public class AdMobBannerAdController : BannerAdControllerBase 
	{
		/// <summary>
		/// Read by both loading and size queries, so the reported size matches the banner type that
		/// was loaded.
		/// </summary>
		private readonly AdMobBannerSetup bannerSetup;

        /// <summary>
		/// Initializes a new instance of the <see cref="QuaneLio.Common.Advertising.AdMob.Impl.AdMobBannerAdController"/> class.
		/// </summary>
		/// <param name="adNetwork">Ad network.</param>
		/// <param name="bannerSetup">Banner setup.</param>
        public AdMobBannerAdController(IAdNetwork adNetwork, AdMobBannerSetup bannerSetup) 
			: base(adNetwork)
        {
			this.bannerSetup = bannerSetup;

			// The handlers are subscribed to static events during construction, so they are live
			// before any delegate is assigned.
			RegisterForAdmobAdAgentEvents();
        }

		private void RegisterForAdmobAdAgentEvents()
		{
			AdmobAdAgent.OnReceiveAd += OnReceiveAd;
			AdmobAdAgent.OnFailedToReceiveAd += OnFailedToReceiveAd;
			AdmobAdAgent.OnLeaveApplication += OnLeaveApplication;
			
			AdmobAdAgent.OnAdShown += OnAdShown;
			AdmobAdAgent.OnAdHidden += OnAdHidden;
		}
		
		private void OnReceiveAd()
		{
			// The delegate can be unset at any moment, and the same check appears in each handler
			// below, so an event with no listener is dropped instead of throwing.
			if(BannerAdControllerDelegate != null)
				BannerAdControllerDelegate.OnReceiveAd();
		}
		
		private void OnFailedToReceiveAd(string err)
		{
			if(BannerAdControllerDelegate != null)
				BannerAdControllerDelegate.OnFailedToReceiveAd(err);
		}
		
		private void OnLeaveApplication()
		{
			if(BannerAdControllerDelegate != null)
				BannerAdControllerDelegate.OnLeaveApplication();
		}

		private void OnAdShown()
		{
			if(BannerAdControllerDelegate != null)
				BannerAdControllerDelegate.OnAdShown();
		}
		
		private void OnAdHidden()
		{
			if(BannerAdControllerDelegate != null)
				BannerAdControllerDelegate.OnAdHidden();
		}

		protected override void LoadBannerAd()
		{
            AdmobAd.Instance().LoadBannerAd(bannerSetup.BannerAdType, bannerSetup.AdLayout, true);
		}
		
		protected override void ShowBannerAd()
		{
			AdmobAd.Instance().ShowBannerAd();
		}
		
		protected override void HideBannerAd()
		{
			AdmobAd.Instance().HideBannerAd();
		}
		
		protected override void DestroyBannerAd()
		{
			AdmobAd.Instance().DestroyBannerAd();
		}

		/// <summary>
		/// Gets the size of the banner ad.
		/// </summary>
		/// <returns>The banner ad size.</returns>
		public override Vector2 GetBannerAdSize()
		{
			// Uses the same BannerAdType as LoadBannerAd, so a setup that overrides the type
			// changes both together.
			return AdmobAd.Instance().GetAdSizeInPixels(bannerSetup.BannerAdType);
		}
	}
}
