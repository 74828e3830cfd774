/*
 * Base for banner controllers: the public banner calls wrap network-specific abstract methods in
 * try/catch and log any exception, so exceptions from network code stay inside the controller. The
 * advertisement type is fixed to Banner.
 */
using System;
using UnityEngine;
using QuaneLio.Common.Advertising.API;
using QuaneLio.Common.Utils;

namespace QuaneLio.Common.Advertising.Impl.Base
{
    public abstract class BannerAdControllerBase : AdControllerBase, IBannerAdController
    {
        protected BannerAdControllerBase(IAdNetwork adNetwork) : base(adNetwork)
        {
        }

        public override AdvertisementType AdvertisementType
        {
            get { return AdvertisementType.Banner; }
        }

        public void LoadBanner()
        {
            try
            {
                LoadBannerAd();
            }
            catch (Exception e)
            {
                ExceptionLogger.Log(e);
            }
        }

        public void ShowBanner()
        {
            try
            {
                ShowBannerAd();
            }
            catch (Exception e)
            {
                ExceptionLogger.Log(e);
            }
        }

        public void HideBanner()
        {
            try
            {
                HideBannerAd();
            }
            catch (Exception e)
            {
                ExceptionLogger.Log(e);
            }
        }

        public void DestroyBanner()
        {
            try
            {
                DestroyBannerAd();
            }
            catch (Exception e)
            {
                ExceptionLogger.Log(e);
            }
        }

        public Vector2 GetBannerSize()
        {
            try
            {
                return GetBannerAdSize();
            }
            catch (Exception e)
            {
                ExceptionLogger.Log(e);
                // On failure, callers get a zero size, as if no banner were present.
                return new Vector2(0, 0);
            }
        }

        protected abstract void LoadBannerAd();
        protected abstract void ShowBannerAd();
        protected abstract void HideBannerAd();
        protected abstract void DestroyBannerAd();
        /// <summary>
        /// This is public, so calling it directly skips the exception guard that GetBannerSize
        /// provides.
        /// </summary>
        public abstract Vector2 GetBannerAdSize();

        protected IBannerAdControllerDelegate BannerAdControllerDelegate
        {
            // The as cast yields null when the assigned delegate does not implement
            // IBannerAdControllerDelegate.
            get { return Delegate as IBannerAdControllerDelegate; }
            set { Delegate = value; }
        }
    }
}
