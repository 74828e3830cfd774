using System;
using UnityEngine;

namespace QuaneLio.Common.Email
{
    /// <summary>
    /// Hands an e-mail to the device's mail app through a mailto: link.
    /// </summary>
    public static class EmailHelper
    {
        /// <summary>
        /// Opens mailto:to?subject=...&amp;body=... with the subject and body escaped (spaces as %20);
        /// a null or empty subject or body is left out.
        /// </summary>
        public static void SendEmail(string to, string subject, string body)
        {
            var url = "mailto:" + to;
            var separator = "?";
            if (!string.IsNullOrEmpty(subject))
            {
                url += separator + "subject=" + Uri.EscapeDataString(subject);
                separator = "&";
            }
            if (!string.IsNullOrEmpty(body))
            {
                url += separator + "body=" + Uri.EscapeDataString(body);
            }
            Application.OpenURL(url);
        }
    }
}
