// Stand-in for the AdMob Unity plugin's entry point (global AdmobAd singleton). Loads always fill and nothing is
// drawn: the plugin's callbacks (AdmobAdAgent's static events) come on the next frame through Engine.Defer, and
// every call is recorded as kind "ad".
using System;
using UnityEngine;
using UnityStandIn;

public class AdmobAd
{
	public enum BannerAdType
	{
		BANNER,
		MEDIUM_RECT,
		Medium = MEDIUM_RECT
	}

	public enum AdLayout
	{
		LAYOUT_PORTRAIT_BOTTOM,
		LAYOUT_CENTER,
		Center = LAYOUT_CENTER
	}

	private static AdmobAd instance;

	// A banner load (or destroy) starts a new generation, so a callback of an abandoned banner is dropped.
	private int bannerGeneration;
	private bool bannerLoaded;
	private bool bannerShown;
	private int interstitialGeneration;
	private bool interstitialLoaded;
	private bool interstitialShown;

	public static AdmobAd Instance()
	{
		if (instance == null) instance = new AdmobAd();
		return instance;
	}

	public void Init(string bannerUnitId, string interstitialUnitId)
	{
		Engine.Record("ad", "Init banner=" + bannerUnitId + " interstitial=" + interstitialUnitId);
	}

	public void SetTestMode(bool testMode)
	{
		Engine.Record("ad", "SetTestMode " + testMode);
	}

	public void LoadBannerAd(BannerAdType bannerType, AdLayout layout, bool testMode)
	{
		Engine.Record("ad", "LoadBannerAd " + Name(bannerType) + " " + Name(layout));
		int generation = ++bannerGeneration;
		bannerLoaded = true;
		Engine.Defer(() =>
		{
			if (generation == bannerGeneration) AdmobAdAgent.RaiseReceiveAd();
		});
	}

	public void ShowBannerAd()
	{
		if (!bannerLoaded)
		{
			Engine.Record("ad", "ShowBannerAd (no banner loaded)");
			return;
		}
		Engine.Record("ad", "ShowBannerAd");
		bannerShown = true;
		int generation = bannerGeneration;
		Engine.Defer(() =>
		{
			if (generation == bannerGeneration && bannerShown) AdmobAdAgent.RaiseAdShown();
		});
	}

	public void HideBannerAd()
	{
		Engine.Record("ad", "HideBannerAd");
		if (!bannerShown) return;
		bannerShown = false;
		Engine.Defer(AdmobAdAgent.RaiseAdHidden);
	}

	public void DestroyBannerAd()
	{
		Engine.Record("ad", "DestroyBannerAd");
		bannerGeneration++;
		bannerLoaded = false;
		bannerShown = false;
	}

	public void RepositionBannerAd(AdLayout layout, int offsetX, int offsetY)
	{
		Engine.Record("ad", "RepositionBannerAd " + Name(layout) + " " + offsetX + "," + offsetY);
	}

	/// <summary>
	/// The ad's size in device pixels: 320 x 50 dp (banner) or 300 x 250 dp (medium rectangle) at the screen's
	/// density (dpi / 160).
	/// </summary>
	public Vector2 GetAdSizeInPixels(BannerAdType bannerType)
	{
		float density = Screen.dpi > 0 ? Screen.dpi / 160f : 1f;
		return bannerType == BannerAdType.BANNER
			? new Vector2(320 * density, 50 * density)
			: new Vector2(300 * density, 250 * density);
	}

	public void LoadInterstitialAd(bool testMode)
	{
		Engine.Record("ad", "LoadInterstitialAd");
		int generation = ++interstitialGeneration;
		interstitialLoaded = true;
		Engine.Defer(() =>
		{
			if (generation == interstitialGeneration) AdmobAdAgent.RaiseReceiveAdInterstitial();
		});
	}

	/// <summary>
	/// Presents the loaded interstitial on the next frame; it stays on screen until the user closes or clicks it.
	/// Each loaded interstitial shows once.
	/// </summary>
	public void ShowInterstitialAd()
	{
		if (!interstitialLoaded)
		{
			Engine.Record("ad", "ShowInterstitialAd (no interstitial loaded)");
			return;
		}
		Engine.Record("ad", "ShowInterstitialAd");
		interstitialLoaded = false;
		interstitialShown = true;
		Engine.Defer(AdmobAdAgent.RaisePresentScreenInterstitial);
	}

	internal bool InterstitialShown { get { return interstitialShown; } }

	/// <summary>
	/// The device's back key closes the interstitial on screen (dismissed on the next frame). Returns false when
	/// none is shown, so the key goes on to the game.
	/// </summary>
	internal bool CloseInterstitial()
	{
		if (!interstitialShown) return false;
		Engine.Record("ad", "Close interstitial");
		interstitialShown = false;
		Engine.Defer(AdmobAdAgent.RaiseDismissScreenInterstitial);
		return true;
	}

	/// <summary>
	/// A click on the interstitial on screen, else on the banner on screen: the plugin reports that the user left
	/// the application; a clicked interstitial is gone (dismissed) when the app comes back. Returns what was clicked
	/// ("interstitial", "banner") or null.
	/// </summary>
	internal string Click()
	{
		if (interstitialShown)
		{
			Engine.Record("ad", "Click interstitial");
			AdmobAdAgent.RaiseLeaveApplicationInterstitial();
			interstitialShown = false;
			Engine.Defer(AdmobAdAgent.RaiseDismissScreenInterstitial);
			return "interstitial";
		}
		if (bannerShown)
		{
			Engine.Record("ad", "Click banner");
			AdmobAdAgent.RaiseLeaveApplication();
			return "banner";
		}
		Engine.Record("ad", "Click (no ad shown)");
		return null;
	}

	internal static void ResetInstance()
	{
		instance = null;
	}

	private static string Name(BannerAdType bannerType)
	{
		return bannerType == BannerAdType.BANNER ? "BANNER" : "MEDIUM_RECT";
	}

	private static string Name(AdLayout layout)
	{
		return layout == AdLayout.LAYOUT_PORTRAIT_BOTTOM ? "LAYOUT_PORTRAIT_BOTTOM" : "LAYOUT_CENTER";
	}
}
