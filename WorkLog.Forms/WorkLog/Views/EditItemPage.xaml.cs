/*
 * Shows an edit form bound to an EditItemVM, passed in by the caller. When either time picker
 * loses focus, or the switch is toggled, the page tells the view model to refresh its derived
 * state.
 */
using Xamarin.Forms;
using Xamarin.Forms.Shapes;
using Xamarin.Forms.Xaml;
using Line = Xamarin.Forms.Shapes.Line;
using WorkLog.Forms.WorkLog.ViewModels;
using Xamarin.Forms.Internals;

namespace WorkLog.Forms.WorkLog.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditItemPage : ContentPage
    {
        private EditItemVM _vm;
        public EditItemPage(EditItemVM vm)
        {
            _vm = vm;
            this.BindingContext = vm;
            InitializeComponent();

            pickerStart.Unfocused += PickerStart_Unfocused;
            // Both pickers share one handler, which ignores the sender, so leaving either picker
            // runs the same Invalidate.
            pickerEnd.Unfocused += PickerStart_Unfocused;
        }

        private void PickerStart_Unfocused(object sender, FocusEventArgs e)
        {
            _vm.Invalidate();
        }

        private void Switch_Toggled(object sender, ToggledEventArgs e)
        {
            // Raises NoWork's change notification after the toggle so bindings that depend on it
            // re-read the value.
            _vm.RaisePropertyChanged(nameof(_vm.NoWork));
        }
    }
}
