/*
 * Shows the share menu bound to a ShareVM supplied by the caller and forwards each selected row to
 * its ItemTapCommand.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using WorkLog.Core.Form.Settings;
using WorkLog.Forms.Share.ViewModels;

namespace WorkLog.Forms.Share.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShareView : ContentView
    {
        ShareVM _shareVM = null;

        public ShareView(ShareVM shareVM)
        {
            _shareVM = shareVM;
            // The binding context is set before InitializeComponent, so bindings resolve against
            // the view model as the XAML loads.
            BindingContext = shareVM;

            InitializeComponent();

            App.Tools.AppAnalytics.PageView(this);
        }

        void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {            
            var xref = e.SelectedItem as XElementModel;
            if (xref == null)
                return;
            // Selection is cleared only after the null check, so the follow-up event with a null
            // item returns early.
            listView.SelectedItem = null;

            _shareVM.ItemTapCommand.Execute(xref);            
        }
    }
}
