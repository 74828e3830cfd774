/*
 * Interstitial manager that also takes a dismissal notice and reports ad size.
 */
using UnityEngine;

namespace QuaneLio.Common.Advertising.API {
	public interface IManualInterstitialAdManager : IInterstitialAdManager
    {
        void NotifyInterstitialDismissed();

        Vector2 GetInterstitialSize();
    }
}
