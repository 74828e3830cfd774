using System;
using UnityEngine;

namespace QuaneLio.Common.Utils
{
    /// <summary>
    /// A random identifier made on first use and kept in PlayerPrefs (key "UniqueIdentifier"), so
    /// it stays the same for this install.
    /// </summary>
    public static class UniqueIdentifierHelper
    {
        private const string uniqueIdentifierKey = "UniqueIdentifier";

        public static string GetUniqueIdentifier()
        {
            if (!PlayerPrefs.HasKey(uniqueIdentifierKey))
            {
                PlayerPrefs.SetString(uniqueIdentifierKey, Guid.NewGuid().ToString());
            }
            return PlayerPrefs.GetString(uniqueIdentifierKey);
        }
    }
}
