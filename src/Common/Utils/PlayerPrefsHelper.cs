using System.Globalization;
using UnityEngine;

namespace QuaneLio.Common.Utils
{
    /// <summary>
    /// PlayerPrefs for the types it has no slot for: a bool as the int 1 or 0, and a long as its
    /// decimal text, so all 64 bits survive. A missing key reads as false or 0.
    /// </summary>
    public static class PlayerPrefsHelper
    {
        public static bool GetBool(string key)
        {
            return PlayerPrefs.GetInt(key) != 0;
        }

        public static void SetBool(string key, bool value)
        {
            PlayerPrefs.SetInt(key, value ? 1 : 0);
        }

        public static long GetLong(string key)
        {
            long value;
            return long.TryParse(PlayerPrefs.GetString(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0L;
        }

        public static void SetLong(string key, long value)
        {
            PlayerPrefs.SetString(key, value.ToString(CultureInfo.InvariantCulture));
        }
    }
}
