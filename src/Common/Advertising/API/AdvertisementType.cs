/*
 * Lists the ad kinds; values start at 1, so default zero matches no member.
 */
using UnityEngine;

namespace QuaneLio.Common.Advertising.API
{
    public enum AdvertisementType { Banner = 1, Interstitial = 2 }
}
