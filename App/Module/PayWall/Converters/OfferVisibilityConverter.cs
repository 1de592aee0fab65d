/*
 * One-way converter that yields a bool telling whether a plan has a shown offer of the type named
 * by the string converter parameter, using the same lookup as OfferTextConverter.
 */
using System;
using System.Linq;
using App.Module.PayWall.Models;
using App.Module.PayWall.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace App.Module.PayWall.Converters
{
    public class OfferVisibilityConverter : IValueConverter
    {
        public OfferVisibilityConverter()
        {
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!(value is ProductModel productModel))
                return false;

            var product = PayWallUtils.GetPlatformProduct(productModel);
            if (product == null)
                return false;

            if (!(parameter is string offerType))
                return false;

            if (string.IsNullOrEmpty(offerType))
                return false;
            var offer = product.offers.FirstOrDefault(o => o.type == offerType);
            if (offer == null)
                return false;
            // An offer that exists but has empty text counts as hidden, matching the case where
            // OfferTextConverter returns an empty string.
            if (string.IsNullOrEmpty(offer.text))
                return false;
            return true;
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
