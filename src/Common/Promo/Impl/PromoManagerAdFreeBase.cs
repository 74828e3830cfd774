/*
 * Promo manager in which a valid code turns off ads for good. The constructor loads the activated
 * flag from PlayerPrefs. Setting the flag to true through the IsActivated setter disables all ads
 * and saves the flag, so an install that was activated before disables ads again on each
 * construction. Subclasses supply the PlayerPrefs key and the code check.
 */
using System;
using QuaneLio.Common.Advertising.API;
using QuaneLio.Common.Promo.API;
using UnityEngine;
using QuaneLio.Common.Utils;

namespace QuaneLio.Common.Promo.Impl
{
    public abstract class PromoManagerAdFreeBase : PromoManagerBase
    {
        private IAdvertisingManager advertisingManager;
        private bool _promocodeEntered;

        protected PromoManagerAdFreeBase(IAdvertisingManager advertisingManager, IPromoStringHelper promoStringHelper)
            : base(promoStringHelper)
        {
            if (advertisingManager == null)
            {
                throw new ArgumentNullException("advertisingManager");
            }
            this.advertisingManager = advertisingManager;
            // This goes through the setter rather than the field, so a stored true also triggers
            // HandlePromocodeEntered here.
            this.IsActivated = ReadPromocodeEnteredFromDisk();
        }

        private bool ReadPromocodeEnteredFromDisk()
        {
            if (PlayerPrefs.HasKey(PlayerPrefsKeyPromocodeEntered))
            {
                return PlayerPrefsHelper.GetBool(PlayerPrefsKeyPromocodeEntered);
            }
            return false;
        }

        private void SavePromocodeEnteredToDisk(bool value)
        {
            try
            {
                PlayerPrefsHelper.SetBool(PlayerPrefsKeyPromocodeEntered, value);
            }
            catch (PlayerPrefsException e)
            {
                Debug.Log(e.ToString());
            }
        }

        private void DeletePromocodeEnteredFromDisk()
        {
            try
            {
                PlayerPrefs.DeleteKey(PlayerPrefsKeyPromocodeEntered);
            }
            catch (PlayerPrefsException e)
            {
                Debug.Log(e.ToString());
            }
        }

        protected abstract string PlayerPrefsKeyPromocodeEntered { get; }

        /// <summary>
        /// True until a code has been accepted.
        /// </summary>
        public override bool CanBeActivated { get { return !IsActivated; } }

        public override bool IsActivated
        {
            get { return _promocodeEntered; }
            protected set
            {
                _promocodeEntered = value;
                // Setting false only changes the in-memory flag; the saved value stays as it is.
                if (_promocodeEntered == true)
                {
                    HandlePromocodeEntered();
                }
            }
        }

        protected void HandlePromocodeEntered()
        {
            advertisingManager.DisableAllAds();
            SavePromocodeEnteredToDisk(true);
        }

        protected abstract bool IsValidPromocode(string promocode);

        public override bool TryActivate(string info)
        {
            if (string.IsNullOrEmpty(info) == false)
            {
                // Only space characters are removed, e.g. "AB 12 CD" is checked as "AB12CD"; null
                // or empty input returns false without any validation.
                info = info.Replace(" ", String.Empty);
                if (IsValidPromocode(info))
                {
                    // CanBeActivated is not checked, so another valid code repeats the ad
                    // disabling and the save.
                    this.IsActivated = true;
                    return this.IsActivated;
                }
            }
            return false;
        }
    }
}
