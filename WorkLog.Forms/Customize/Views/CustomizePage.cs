/*
 * Shows the customization page and saves its settings through the view model's save command
 * whenever the page leaves the screen.
 */
using WorkLog.Forms.Customize.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WorkLog.Forms.Customize.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomizePage : ContentPage
    {
        private readonly CustomizeVM _vm;

        public CustomizePage()
        {
            _vm = new CustomizeVM();
            // The binding context is set before InitializeComponent, so bindings declared in the
            // XAML resolve against this view model.
            BindingContext = _vm;
            InitializeComponent();
            Title = "Customization";
        }

        protected override void OnDisappearing()
        {
            _vm.SaveCommand.Execute(null);
            base.OnDisappearing();
        }
    }
}
