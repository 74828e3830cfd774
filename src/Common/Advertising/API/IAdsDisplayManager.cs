/*
 * Ad display control: click and removal events, whether ads should show, a settable latest-click
 * long, and switches enabling or disabling ads.
 */
using System;

namespace QuaneLio.Common.Advertising.API
{
    public interface IAdsDisplayManager
    {
        event EventHandler<AdClickedEventArgs> AdClicked;

        event EventHandler AdsRemoved;

        bool ShouldDisplayAds { get; }

        long LatestAdClick { get; set; }

        void NotifyAdClicked(IAdvertisement ad);

        void EnableAllAds();

        void DisableAllAds();

        void DisableBlockingPeriod();
    }
}
