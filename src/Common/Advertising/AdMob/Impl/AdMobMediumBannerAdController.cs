using System;
using QuaneLio.Common.Advertising.API;
using QuaneLio.Common.Advertising.Impl.Base;
using UnityEngine;

namespace QuaneLio.Common.Advertising.AdMob.Impl
{
	/// <summary>
	/// Ad mob medium banner ad controller.
	/// </summary>
	public class AdMobMediumBannerAdController : InterstitialAdControllerBase, IManualInterstitialAdController
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="QuaneLio.Common.Advertising.AdMob.Impl.AdMobMediumBannerAdController"/> class.
		/// </summary>
		/// <param name="adNetwork">Ad network.</param>
		public AdMobMediumBannerAdController (IAdNetwork adNetwork) : base(adNetwork)
		{
			// Listens to the banner events, not the interstitial ones, because this ad is shown
			// through the banner API.
			RegisterForAdmobAdAgentEvents();
		}
		
		/// <summary>
		/// Backs the button handled.
		/// </summary>
		/// <returns><c>true</c>, if button handled was backed, <c>false</c> otherwise.</returns>
		public override bool BackButtonHandled()
		{
			return false;
		}
		
		protected override void LoadInterstitialAd()
		{
			// A medium rectangle banner centred on screen stands in for a full-screen ad.
			AdmobAd.Instance().LoadBannerAd(BannerAdType, AdLayout, true);
		}
		
		protected override void ShowInterstitialAd()
		{
			AdmobAd.Instance().ShowBannerAd();
		}

		/// <summary>
		/// Gets the size of the interstitial in pixels.
		/// </summary>
		/// <returns>The interstitial size.</returns>
		public Vector2 GetInterstitialSize ()
		{
			try
			{
				// On failure an empty vector (0, 0) is returned after logging, so callers must
				// handle a zero size.
				return AdmobAd.Instance().GetAdSizeInPixels(BannerAdType);
			}
			catch(Exception e)
			{
				Debug.LogException (e);
				return new Vector2 ();
			}
		}

		/// <summary>
		/// Reposition the interstitial.
		/// </summary>
		/// <param name="offsetX">Offset x.</param>
		/// <param name="offsetY">Offset y.</param>
		public void RepositionInterstitial (int offsetX, int offsetY)
		{
			try
			{
				AdmobAd.Instance().RepositionBannerAd(AdLayout, offsetX, offsetY);
			}
			catch(Exception e)
			{
				Debug.LogException (e);
			}
		}

		/// <summary>
		/// Hides the interstitial.
		/// </summary>
		public void HideInterstitial()
		{
			try
			{
				AdmobAd.Instance().HideBannerAd();
			}
			catch(Exception e)
			{
				Debug.LogException (e);
			}
		}

		/// <summary>
		/// Destroys the interstitial.
		/// </summary>
		public void DestroyInterstitial()
		{
			try
			{
				AdmobAd.Instance().DestroyBannerAd();
			}
			catch(Exception e)
			{
				Debug.LogException (e);
			}
		}

		private void RegisterForAdmobAdAgentEvents()
		{
			// These are the same static banner events the banner controller uses, so both react to
			// one banner callback; only the one with a delegate forwards it.
			AdmobAdAgent.OnReceiveAd += OnReceiveAd;
			AdmobAdAgent.OnFailedToReceiveAd += OnFailedToReceiveAd;
			AdmobAdAgent.OnLeaveApplication += OnLeaveApplication;
			
			AdmobAdAgent.OnAdShown += OnAdShown;
			AdmobAdAgent.OnAdHidden += OnAdHidden;
		}
		
		private void OnReceiveAd()
		{
			if(InterstitialAdControllerDelegate != null)
				InterstitialAdControllerDelegate.HandleReceiveAdInterstitial();
		}
		
		private void OnFailedToReceiveAd(string err)
		{
			if(InterstitialAdControllerDelegate != null)
				InterstitialAdControllerDelegate.HandleFailedToReceiveAdInterstitial(err);
		}
		
		private void OnLeaveApplication()
		{
			if(InterstitialAdControllerDelegate != null)
				InterstitialAdControllerDelegate.HandleClickedInterstitial();
		}
		
		/// <summary>
		/// Banner shown and hidden map to present and dismiss, so the manager treats this like an
		/// interstitial.
		/// </summary>
		private void OnAdShown()
		{
			if(InterstitialAdControllerDelegate != null)
				InterstitialAdControllerDelegate.HandlePresentScreenInterstitial();
		}
		
		private void OnAdHidden()
		{
			if(InterstitialAdControllerDelegate != null)
				InterstitialAdControllerDelegate.HandleDismissScreenInterstitial();
		}

		private AdmobAd.BannerAdType BannerAdType
		{
			get
			{
				return AdmobAd.BannerAdType.MEDIUM_RECT;
			}
		}
		
		private AdmobAd.AdLayout AdLayout
		{
			get
			{
				return AdmobAd.AdLayout.LAYOUT_CENTER;
			}
		}
	}
}
