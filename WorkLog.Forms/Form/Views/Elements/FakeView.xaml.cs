/*
 * Backs a XAML-defined content view, loading its build-time-compiled markup on construction.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WorkLog.Forms.Form.Views.Elements
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FakeView : ContentView
    {
        public FakeView() => InitializeComponent();
    }
}
