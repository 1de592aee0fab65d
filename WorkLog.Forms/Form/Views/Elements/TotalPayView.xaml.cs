/*
 * Parameterless content view code-behind whose constructor only builds the children declared in
 * its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WorkLog.Forms.Form.Views.Elements
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TotalPayView : ContentView
    {
        public TotalPayView()
        {
            InitializeComponent();
        }
    }
}
