/*
 * Small helpers: a compact duration text and an email-address check.
 */
using System;
using System.Net.Mail;

namespace App.Tools
{
    public static class GeneralHelpers
    {
        public static string ToReadableString(this TimeSpan span)
        {
            // The tests use Duration() but the printed values are the signed parts, so minus 90
            // seconds gives "-1 min -30 sec"; milliseconds are dropped.
            string formatted = string.Format("{0}{1}{2}{3}",
            span.Duration().Days > 0 ? string.Format("{0:0} d ", span.Days) : string.Empty,
            span.Duration().Hours > 0 ? string.Format("{0:0} h ", span.Hours) : string.Empty,
            span.Duration().Minutes > 0 ? string.Format("{0:0} min ", span.Minutes) : string.Empty,
            span.Duration().Seconds > 0 ? string.Format("{0:0} sec", span.Seconds) : string.Empty);

            if (formatted.EndsWith(" ")) formatted = formatted.Substring(0, formatted.Length - 1);

            // Anything under one second comes out as "0 sec".
            if (string.IsNullOrEmpty(formatted)) formatted = "0 sec";
            
            return formatted;
        }

        public static bool IsValidEmail(string input)
        {
            try
            {
                var address = new MailAddress(input);
                return address.Address == input;
            }
            catch
            {
                return false;
            }
        }
    }

}
