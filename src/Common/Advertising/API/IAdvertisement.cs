/*
 * Describes one advertisement by kind and network; the file also declares AdState, three load
 * stages from Unloaded through Loading to Loaded.
 */
using System;
using QuaneLio.Common.App;
using QuaneLio.Common.Advertising.API;
using QuaneLio.Common.Advertising.AdMob.API;
using UnityEngine;

namespace QuaneLio.Common.Advertising.API
{
    public interface IAdvertisement
    {
        AdvertisementType Type { get; }

        IAdNetwork AdNetwork { get; }
    }
}

namespace QuaneLio.Common.Advertising.Impl
{
    public enum AdState { Unloaded, Loading, Loaded }
}
