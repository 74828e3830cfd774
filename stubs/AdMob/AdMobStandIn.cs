// Controls of the AdMob plugin stand-in (no AdMob counterpart): the user's click on the ad on screen.
using System;

namespace UnityStandIn
{
	public static class AdMobStandIn
	{
		/// <summary>
		/// Clicks the banner on screen (raises AdmobAdAgent.OnLeaveApplication), else an interstitial not yet dismissed
		/// (OnLeaveApplicationInterstitial). Returns "banner", "interstitial", or null when no ad was shown.
		/// </summary>
		public static string Click()
		{
			return AdmobAd.Instance().Click();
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
