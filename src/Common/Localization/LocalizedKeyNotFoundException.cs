/*
 * Raised for a missing localization key and carries that key; a null or empty key is rejected with
 * ArgumentNullException.
 */
using System;

namespace QuaneLio.Common.Localization
{
    public class LocalizedKeyNotFoundException : Exception
    {
        public LocalizedKeyNotFoundException(string key, string message)
            : base(message)
        {
            if (string.IsNullOrEmpty(key))
            {
                throw new ArgumentNullException("key");
            }
            this.Key = key;
        }

        public readonly string Key;
    }
}
