/*
 * Turns a TimeSpan into short readable text, and checks whether a string is exactly one mail
 * address.
 */
using System;

using System.Net.Http;
using System.Net.Mail;
using System.Xml.Serialization;
using Xamarin.Forms.Internals;

namespace App.Tools
{
	public static class GeneralHelpers
	{

		public static string ToReadableString(this TimeSpan span)
		{
			// Parts are tested on the absolute span but printed signed, so 1 d 2 h 0 min 5 sec
			// gives "1 d 2 h 5 sec".
			string formatted = string.Format("{0}{1}{2}{3}",
				span.Duration().Days > 0 ? string.Format("{0:0} d ", span.Days) : string.Empty,
				span.Duration().Hours > 0 ? string.Format("{0:0} h ", span.Hours) : string.Empty,
				span.Duration().Minutes > 0 ? string.Format("{0:0} min ", span.Minutes) : string.Empty,
				span.Duration().Seconds > 0 ? string.Format("{0:0} sec", span.Seconds) : string.Empty);

			// A trailing space is left only when the seconds part is empty.
			if (formatted.EndsWith(" ")) formatted = formatted.Substring(0, formatted.Length - 1);

			if (string.IsNullOrEmpty(formatted)) formatted = "0 sec";

			return formatted;
		}

		public static bool IsValidEmail(string input)
		{
			try
			{
				var address = new MailAddress(input);
				// Rejects input with extra text around the address, such as a display name,
				// because the parsed Address then differs from the input.
				return address.Address == input;
			}
			catch
			{
				return false;
			}
		}
	}
}
