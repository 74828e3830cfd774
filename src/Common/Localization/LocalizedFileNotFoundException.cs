/*
 * Raised when no localized strings file exists for a requested language.
 */
using System;

namespace QuaneLio.Common.Localization
{
    public class LocalizedFileNotFoundException : Exception
    {
        public LocalizedFileNotFoundException(string message)
            : base(message)
        {
        }
    }
}
