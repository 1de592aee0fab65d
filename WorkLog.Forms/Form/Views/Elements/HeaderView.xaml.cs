/*
 * Backs a XAML-defined content view with no logic beyond loading markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WorkLog.Forms.Form.Views.Elements
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HeaderView : ContentView
    {
        public HeaderView()
        {
            // Builds the elements declared in the XAML, compiled at build time.
            InitializeComponent();
        }
    }
}
