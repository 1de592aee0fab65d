/*
 * A paywall product with display fields and one PlatformProduct entry per platform. It implements
 * INotifyPropertyChanged, but its auto-properties raise nothing themselves; code has to call
 * OnPropertyChanged. That method's propertyName defaults to the calling member through
 * CallerMemberName.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace App.Module.PayWall.Models
{
    public class ProductModel : INotifyPropertyChanged
    {
        public string permissionGroup { get; set; }
        public string name { get; set; }
        public string text { get; set; }
        public bool selected { get; set; }
        public bool trial { get; set; }
        public string price { get; set; }
        public string originalPrice { get; set; }
        public ButtonModel button { get; set; }
        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public List<PlatformProduct> platforms { get; set; } = new List<PlatformProduct>();
    }
}
