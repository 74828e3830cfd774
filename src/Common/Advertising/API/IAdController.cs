/*
 * Base ad controller contract: it exposes its ad network and advertisement kind as read-only
 * properties, and a delegate callers may replace.
 */
using System;
using QuaneLio.Common.Advertising.Impl;
using QuaneLio.Common.Advertising.API;
using UnityEngine;
using QuaneLio.Common.Advertising.AdMob.API;

namespace QuaneLio.Common.Advertising.API
{
	public interface IAdController {

        IAdNetwork AdNetwork { get; }

        AdvertisementType AdvertisementType{ get; }

        IAdControllerDelegate Delegate { get; set; }
    }
}
