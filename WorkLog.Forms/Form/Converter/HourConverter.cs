/*
 * Turns a bound TimeSpan into 12-hour clock text for display; conversion runs one way only.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace WorkLog.Forms.Form.Converter
{
    public class HourConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return "";

            var time = (TimeSpan)value;
            // Adding the span to today's midnight lets DateTime format it, e.g. 13:30 shows as
            // 01:30 PM; only the time of day shows.
            return (DateTime.Today + time).ToString("hh:mm tt");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
