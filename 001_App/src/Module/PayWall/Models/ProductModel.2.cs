using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace App.Module.PayWall.Models
{ 
	public class ProductModel : INotifyPropertyChanged
	{ 

		/// <summary>
		/// These setters raise no change event, so call OnPropertyChanged with the property name
		/// after changing one.
		/// </summary>
		public string permissionGroup { get; set; }
		public string name { get; set; }
		public string text { get; set; }
		public bool selected { get; set; }
		public bool trial { get; set; }
		public string price { get; set; }
		public string originalPrice { get; set; }
		public List<PlatformProduct> platforms { get; set; } = new List<PlatformProduct>();
		public ButtonModel button { get; set; }
		public event PropertyChangedEventHandler PropertyChanged;

		public void OnPropertyChanged([CallerMemberName] string propertyName = "")
		{
			// Copied locally so a last unsubscribe after the null check cannot cause a null call.
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null)
			{
				handler(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
