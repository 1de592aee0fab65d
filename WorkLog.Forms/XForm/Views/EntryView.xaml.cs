/*
 * Code-behind for a content view whose layout InitializeComponent loads from its XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WorkLog.Forms.XForm.Views
{
    public partial class EntryView : ContentView
    {
        public EntryView()
        {
            this.InitializeComponent();
        }
    }
}
