/*
 * One-way converter that maps a value to true only when it is a non-empty string; null, other
 * types and the empty string give false, and ConvertBack throws NotSupportedException.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace App.Module.PayWall.Converters
{
    public class VisElementConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!(value is string))
                return false;

            var str = value as string;
            if (string.IsNullOrEmpty(str))
                return false;

            return true;
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
