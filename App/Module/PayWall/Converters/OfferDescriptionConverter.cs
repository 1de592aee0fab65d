/*
 * One-way converter that returns the description of the offer whose type equals the string
 * converter parameter, looked up in the plan's entry for the current platform. Any failed step,
 * from a non-ProductModel value to an empty description, yields an empty string, and ConvertBack
 * throws NotSupportedException.
 */
using System;
using System.Linq;
using App.Module.PayWall.Models;
using App.Module.PayWall.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace App.Module.PayWall.Converters
{
    public class OfferDescriptionConverter : IValueConverter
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
            // The first offer of the requested type wins.
            var offer = product.offers.FirstOrDefault(o => o.type == offerType);
            if (offer == null)
                return "";
            if (string.IsNullOrEmpty(offer.description))
                return "";
            return offer.description;
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
