/*
 * Base for interstitial controllers: LoadInterstitial and ShowInterstitial call network-specific
 * abstract methods inside try/catch and log any exception. The ad type is fixed to Interstitial,
 * and subclasses also decide whether the back button is consumed while their ad is up.
 */
using System;
using QuaneLio.Common.Advertising.API;
using QuaneLio.Common.Utils;

namespace QuaneLio.Common.Advertising.Impl.Base
{
    public abstract class InterstitialAdControllerBase : AdControllerBase, IInterstitialAdController, IAdBackButtonHandler
    {
        protected InterstitialAdControllerBase(IAdNetwork adNetwork) : base(adNetwork)
        {
        }

        public override AdvertisementType AdvertisementType
        {
            get { return AdvertisementType.Interstitial; }
        }

        public void LoadInterstitial()
        {
            try
            {
                LoadInterstitialAd();
            }
            catch (Exception e)
            {
                ExceptionLogger.Log(e);
            }
        }

        public void ShowInterstitial()
        {
            try
            {
                ShowInterstitialAd();
            }
            catch (Exception e)
            {
                ExceptionLogger.Log(e);
            }
        }

        public abstract bool BackButtonHandled();

        protected abstract void LoadInterstitialAd();
        protected abstract void ShowInterstitialAd();

        protected IInterstitialAdControllerDelegate InterstitialAdControllerDelegate
        {
            // Null when the assigned delegate is not an IInterstitialAdControllerDelegate, so
            // callbacks made through it must check for null.
            get { return Delegate as IInterstitialAdControllerDelegate; }
            set { Delegate = value; }
        }
    }
}
