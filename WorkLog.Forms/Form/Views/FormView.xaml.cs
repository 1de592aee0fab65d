/*
 * Shows a form's elements through a FormVM set as the binding context, and handles taps in the
 * list. A tapped "rate_hourly" element is edited in a decimal prompt and written back. A tapped
 * "day" element opens an edit page.
 */
using Xamarin.Forms;
using WorkLog.Forms.Form.ViewModels;
using WorkLog.Forms.Common;
using WorkLog.Core.Form.Models;
using Acr.UserDialogs;
using WorkLog.Forms.WorkLog.Views;
using WorkLog.Forms.WorkLog.ViewModels;

namespace WorkLog.Forms.Form.Views
{
    public partial class FormView : ContentView
    {
        FormVM _vm;

        public FormView(FormVM formVM)
        {
            _vm = formVM;
            BindingContext = _vm;
            InitializeComponent();
            App.Tools.AppAnalytics.PageView(this);
        }

        async void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (!(e.SelectedItem is ElementModel element))
                return;
            // Clearing the selection lets the same row be tapped again. It also raises this
            // handler with a null item, which the type check above returns on.
            listView.SelectedItem = null;
            if (element.Type == "rate_hourly")
            {
                var dialog = new PromptConfig() { Message = "Hourly Rate", Text = element.Value, InputType = InputType.DecimalNumber };
                var result = await UserDialogs.Instance.PromptAsync(dialog);
                // A cancelled prompt leaves the value unchanged, and the entered text is stored as
                // is, without parsing.
                if (result.Ok)
                {
                    element.Value = result.Text;
                    element.OnPropertyChanged("Value");
                    _vm.PropertyChanged("rate");
                }
            }
            else if (element.Type == "day")
            {
                // The edit view model gets the form view model, the tapped element and this view's
                // Navigation. The push is not awaited, so the handler ends at once.
                var editItemPage = new EditItemPage(new EditItemVM(_vm, element) { Navigation = Navigation});
                Navigation.PushAsync(editItemPage);
            }
        }
    }
}
