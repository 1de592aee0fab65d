/*
 * Code-behind for a XAML-compiled content view whose constructor only loads its markup-declared
 * layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WorkLog.Forms.XForm.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuItemView : ContentView
    {
        public MenuItemView()
        {
            // Creates the elements declared in the paired XAML; they stay unset before this call.
            InitializeComponent();
        }          
    }
}
