/*
 * Two one-way value converters pick a styling string for a plan. Given a ProductModel and an offer
 * type passed as the converter parameter, they find that offer in the plan's entry for the current
 * platform and return its color or its background. Every missing piece falls back to one fixed
 * color string, and ConvertBack throws NotSupportedException.
 */
using System;
using System.Linq;
using App.Module.PayWall.Models;
using App.Module.PayWall.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace App.Module.PayWall.Converters
{
    public class OfferColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Returned when the value is not a ProductModel, the plan has no entry for this
            // platform, the parameter is not a non-empty string, no offer has that type, or the
            // offer's color is empty.
            var notFound = "#FFC300";
            if (!(value is ProductModel productModel))
                return notFound;

            var product = PayWallUtils.GetPlatformProduct(productModel);
            if (product == null)
                return notFound;

            if (!(parameter is string offerType))
                return notFound;

            if (string.IsNullOrEmpty(offerType))
                return notFound;
            // Only the first offer whose type matches is used; later offers of the same type are
            // ignored.
            var offer = product.offers.FirstOrDefault(o => o.type == offerType);
            if (offer == null)
                return notFound;
            if (string.IsNullOrEmpty(offer.color))
                return notFound;
            return offer.color;
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    public class OfferBackgroundConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var notFound = "#FFC300";
            if (!(value is ProductModel productModel))
                return notFound;

            var product = PayWallUtils.GetPlatformProduct(productModel);
            if (product == null)
                return notFound;

            if (!(parameter is string offerType))
                return notFound;

            if (string.IsNullOrEmpty(offerType))
                return notFound;
            var offer = product.offers.FirstOrDefault(o => o.type == offerType);
            if (offer == null)
                return notFound;
            if (string.IsNullOrEmpty(offer.background))
                return notFound;
            return offer.background;
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
