/*
 * Code-behind for a content view whose whole layout is defined in its XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WorkLog.Forms.XForm.Views
{
    public partial class FakeView : ContentView
    {
        public FakeView()
        {
            this.InitializeComponent();
        }
    }
}
