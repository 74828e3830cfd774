using QuaneLio.Common.Advertising.AdMob.API;
using UnityEngine;

namespace QuaneLio.Common.Advertising.AdMob.Impl
{
    /// <summary>
    /// Ad mob ad agent.
    /// Internal class that encapsulates the AdMob ad agent functionality.
    /// It allows clients to get the ads array from AdMob SDK.
    /// </summary>
	public class AdMobAdAgent : MonoBehaviour
    {
		private static AdMobAdAgent adMobAdAgent;
		private const string GameObjectName = "AdmobAdAgent";


		/// <summary>
		/// Initializes a new instance of the <see cref="QuaneLio.Common.Advertising.AdMob.Impl.AdMobAdAgent"/> class.
		/// </summary>
        /// <remarks>
        /// Url: http://docs.unity3d.com/ScriptReference/MonoBehaviour-ctor.html
        /// To ensure there's a single instance of AdMobAdAgent, the constructor must be left empty.
        /// Instead Awake() is used to assign the properties.
        /// </remarks>
		public AdMobAdAgent() { }

		/// <summary>
		/// Keeps the agent object alive across scene loads so the single cached instance stays
		/// valid.
		/// </summary>
		private void Awake()
		{
            DontDestroyOnLoad(gameObject);
		}

		/// <summary>
		/// Init the specified unitIDsProvider.
		/// </summary>
		/// <param name="unitIDsProvider">Unit Ids provider.</param>
		public void Init(IAdMobUnitIDsProvider unitIDsProvider)
        {
			// Only the Android unit IDs are passed to the ad SDK.
			Init (unitIDsProvider.AdMobAndroidBannerAdUnitID, unitIDsProvider.AdMobAndroidInterstitialAdUnitID);
		}
		
		private void Init(string bannerAdUnitId, string interstitialAdUnitId)
        {
            AdmobAd.Instance().Init(bannerAdUnitId, interstitialAdUnitId);
		}
		
		/// <summary>
		/// Sets the test mode.
		/// </summary>
		/// <param name="testMode">If set to <c>true</c> test mode.</param>
		public void SetTestMode(bool testMode)
        {
			AdmobAd.Instance().SetTestMode(testMode);
		}

		/// <summary>
		/// Makes an <see cref="AdMobAdAgent"/> instance.
		/// </summary>
		/// <returns>An <see cref="AdMobAdAgent"/> instance.</returns>
		public static AdMobAdAgent MakeAgent()
        {
			// Reuses one agent for the whole app; the SDK callback component is added on the same
			// object before this agent.
			if(adMobAdAgent == null)
            {
				GameObject go = new GameObject(GameObjectName);
				// The callback component lives on the same object, so its static events are raised
				// from the kept-alive object.
				go.AddComponent<AdmobAdAgent>();
				
				adMobAdAgent = go.AddComponent<AdMobAdAgent>();
			}
			
			return adMobAdAgent;
		}
	}
}
