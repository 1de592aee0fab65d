/*
 * Content view code-behind that keeps the form view model given to its constructor, then builds
 * its compiled XAML children.
 */
using WorkLog.Forms.Form.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WorkLog.Forms.Form.Views.Elements
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SalaryView : ContentView
    {
        FormVM _formVM;
        public SalaryView(FormVM formVM)
        {
            this._formVM = formVM;
            this.InitializeComponent();
        }
    }
}
