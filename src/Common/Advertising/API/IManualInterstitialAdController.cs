/*
 * Manually placed interstitial: beyond load and show it reports its size, moves by integer x and y
 * offsets, hides and destroys.
 */
using System;
using UnityEngine;
using QuaneLio.Common.Advertising.Impl;
using QuaneLio.Common.Advertising.API;
using QuaneLio.Common.Advertising.AdMob.API;

namespace QuaneLio.Common.Advertising.API
{
	public interface IManualInterstitialAdController : IInterstitialAdController
    {
        Vector2 GetInterstitialSize();

        void RepositionInterstitial(Int32 offsetX, Int32 offsetY);

        void HideInterstitial();

        void DestroyInterstitial();
    }
}
