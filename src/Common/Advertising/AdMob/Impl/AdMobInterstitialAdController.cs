/*
 * Connects the shared AdmobAd interstitial to the InterstitialAdControllerBase lifecycle. Loading
 * and showing forward to AdmobAd.Instance(). The five interstitial events from the static
 * AdmobAdAgent are translated into the delegate's Handle calls, and each event is relayed only
 * while a delegate is set.
 */
using QuaneLio.Common.Advertising.API;
using QuaneLio.Common.Advertising.Impl.Base;

namespace QuaneLio.Common.Advertising.AdMob.Impl
{
    /// <summary>
    /// Ad mob interstitial ad controller.
    /// </summary>
	public class AdMobInterstitialAdController : InterstitialAdControllerBase 
	{
        /// <summary>
		/// Initializes a new instance of the <see cref="QuaneLio.Common.Advertising.AdMob.Impl.AdMobInterstitialAdController"/> class.
		/// </summary>
		/// <param name="adNetwork">Ad network.</param>
		public AdMobInterstitialAdController(IAdNetwork adNetwork) : base(adNetwork)
        {
            // The handlers subscribe in the constructor, so this controller starts receiving
            // interstitial events as soon as it is created, whether or not it is current.
            RegisterForAdmobAdAgentEvents();
        }

        private void RegisterForAdmobAdAgentEvents()
        {
            AdmobAdAgent.OnReceiveAdInterstitial += OnReceiveAdInterstitial;
            AdmobAdAgent.OnFailedToReceiveAdInterstitial += OnFailedToReceiveAdInterstitial;
            AdmobAdAgent.OnPresentScreenInterstitial += OnPresentScreenInterstitial;
            AdmobAdAgent.OnDismissScreenInterstitial += OnDismissScreenInterstitial;
            AdmobAdAgent.OnLeaveApplicationInterstitial += OnLeaveApplicationInterstitial;
        }

        private void OnReceiveAdInterstitial()
        {
			// With no delegate set, the event is dropped. The other handlers guard their calls the
			// same way.
			if(InterstitialAdControllerDelegate != null)
				InterstitialAdControllerDelegate.HandleReceiveAdInterstitial();
        }
        
        private void OnFailedToReceiveAdInterstitial(string err)
        {
			if(InterstitialAdControllerDelegate != null)
				InterstitialAdControllerDelegate.HandleFailedToReceiveAdInterstitial(err);
        }
        
        private void OnPresentScreenInterstitial()
        {
			if(InterstitialAdControllerDelegate != null)
				InterstitialAdControllerDelegate.HandlePresentScreenInterstitial();
        }
        
        private void OnDismissScreenInterstitial()
        {
			if(InterstitialAdControllerDelegate != null)
				InterstitialAdControllerDelegate.HandleDismissScreenInterstitial();
        }
        
        private void OnLeaveApplicationInterstitial()
        {
			// The agent's leave-application event is what gets reported to the delegate as a click
			// on the interstitial.
			if(InterstitialAdControllerDelegate != null)
				InterstitialAdControllerDelegate.HandleClickedInterstitial();    
        }
        
        /// <summary>
		/// Backs the button handled.
		/// </summary>
		/// <returns><c>true</c>, if button handled was backed, <c>false</c> otherwise.</returns>
        public override bool BackButtonHandled()
        {
            // This controller never consumes the back button, so the press is left for the caller
            // to handle.
            return false;
        }
        
        protected override void LoadInterstitialAd()
        {
            // The value true is passed through unchanged to the AdmobAd load call.
            AdmobAd.Instance().LoadInterstitialAd(true);
        }
        
        protected override void ShowInterstitialAd()
        {
            AdmobAd.Instance().ShowInterstitialAd();
        }
	}
}
