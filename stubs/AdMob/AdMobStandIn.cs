// Controls of the AdMob plugin stand-in (no AdMob counterpart): the user's click on the ad on screen, the back key
// closing an interstitial.
using System;

namespace UnityStandIn
{
	public static class AdMobStandIn
	{
		/// <summary>
		/// Clicks the interstitial on screen (raises AdmobAdAgent.OnLeaveApplicationInterstitial), else the banner on
		/// screen (OnLeaveApplication). Returns "interstitial", "banner", or null when no ad was shown.
		/// </summary>
		public static string Click()
		{
			return AdmobAd.Instance().Click();
		}

		/// <summary>True while an interstitial covers the screen.</summary>
		public static bool InterstitialOnScreen { get { return AdmobAd.Instance().InterstitialShown; } }

		/// <summary>The back key: closes the interstitial on screen and returns true, else false (the game gets it).</summary>
		public static bool Back()
		{
			return AdmobAd.Instance().CloseInterstitial();
		}

		/// <summary>
		/// Forgets loaded and shown ads (the static event subscriptions stay, like the game's own statics).
		/// </summary>
		public static void Reset()
		{
			AdmobAd.ResetInstance();
		}
	}
}
