/*
 * Data for one paywall plan and its per-platform store entries. ProductModel raises property
 * change notices only when OnPropertyChanged is called by hand, because its setters do not raise
 * them. PlatformProduct holds the store sku, type, price template and offers for one platform.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using App.Tools;
using Plugin.InAppBilling;
using Xamarin.Forms;

namespace App.Module.PayWall.Models
{
    public class ProductModel : INotifyPropertyChanged
    { 

        public string permissionGroup { get; set; }
        public string name { get; set; }
        public string text { get; set; }
        /// <summary>
        /// Plain auto-property: callers must call OnPropertyChanged("selected") after changing it
        /// for a binding to update.
        /// </summary>
        public bool selected { get; set; }
        public bool trial { get; set; }
        public string price { get; set; }
        public string originalPrice { get; set; }
        public List<PlatformProduct> platforms { get; set; } = new List<PlatformProduct>();
        public ButtonModel button { get; set; }
        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    public class PlatformProduct
    {
        public string sku { get; set; }
        public string platform { get; set; }
        public string type { get; set; }
        public string price { get; set; }
        public string originalPrice { get; set; }

        /// <summary>
        /// Filled with the store's localized price after a lookup, then substituted into the
        /// "{price}" placeholders in price and offer text.
        /// </summary>
        public string defaultPrice { get; set; }
        public ButtonModel button { get; set; }
        public List<OfferModel> offers { get; set; } = new List<OfferModel>();
    }

    public class OfferModel
    {
        public string text { get; set; }
        public string description { get; set; }
        public string type { get; set; }
        public string color { get; set; }
        public string background { get; set; }
    }
}
