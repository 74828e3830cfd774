// Stand-in for the AdMob Unity plugin's callback component (global AdmobAdAgent): the static events through which
// the plugin reports banner and interstitial progress. AdmobAd raises them.
using System;
using UnityEngine;

public class AdmobAdAgent : MonoBehaviour
{
	public static event Action OnReceiveAd;
#pragma warning disable 0067 // loads always fill, so the failure events are never raised
	public static event Action<string> OnFailedToReceiveAd;
#pragma warning restore 0067
	public static event Action OnLeaveApplication;
	public static event Action OnAdShown;
	public static event Action OnAdHidden;

	public static event Action OnReceiveAdInterstitial;
#pragma warning disable 0067
	public static event Action<string> OnFailedToReceiveAdInterstitial;
#pragma warning restore 0067
	public static event Action OnPresentScreenInterstitial;
	public static event Action OnDismissScreenInterstitial;
	public static event Action OnLeaveApplicationInterstitial;

	internal static void RaiseReceiveAd() { Raise(OnReceiveAd); }
	internal static void RaiseLeaveApplication() { Raise(OnLeaveApplication); }
	internal static void RaiseAdShown() { Raise(OnAdShown); }
	internal static void RaiseAdHidden() { Raise(OnAdHidden); }
	internal static void RaiseReceiveAdInterstitial() { Raise(OnReceiveAdInterstitial); }
	internal static void RaisePresentScreenInterstitial() { Raise(OnPresentScreenInterstitial); }
	internal static void RaiseDismissScreenInterstitial() { Raise(OnDismissScreenInterstitial); }
	internal static void RaiseLeaveApplicationInterstitial() { Raise(OnLeaveApplicationInterstitial); }

	private static void Raise(Action handlers)
	{
		if (handlers != null) handlers();
	}
}
