/*
 * One-way converter that returns the text of the first offer whose type equals the string
 * converter parameter, searched in the plan's entry for the current platform. A wrong value type,
 * a missing platform entry, a null or empty parameter, no matching offer or empty text each give
 * an empty string, and ConvertBack throws NotSupportedException.
 */
using System;
using System.Linq;
using App.Module.PayWall.Models;
using App.Module.PayWall.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace App.Module.PayWall.Converters
{
    public class OfferTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!(value is ProductModel productModel))
                return "";

            var product = PayWallUtils.GetPlatformProduct(productModel);
            if (product == null)
                return "";

            if (!(parameter is string offerType))
                return "";

            if (string.IsNullOrEmpty(offerType))
                return "";
            var offer = product.offers.FirstOrDefault(o => o.type == offerType);
            if (offer == null)
                return "";
            if (string.IsNullOrEmpty(offer.text))
                return "";
            return offer.text;
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
