/*
 * Banner controller: load, show, hide and destroy a banner, and report its size as a Vector2.
 */
using UnityEngine;
using QuaneLio.Common.Advertising.Impl;

namespace QuaneLio.Common.Advertising.API {
    public interface IBannerAdController : IAdController
    {
        void LoadBanner();

        void ShowBanner();

        void HideBanner();

        void DestroyBanner();

        Vector2 GetBannerAdSize();
    }
}
