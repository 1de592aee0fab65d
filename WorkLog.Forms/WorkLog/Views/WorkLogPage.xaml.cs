/*
 * Hosts the work-log screen: it builds a WorkLogVM from the page's navigation, places the week
 * selector, form, report and share views into their containers, and shows the General, Report or
 * Share container that matches State after every property change. Appearing refreshes the visible
 * report or form, and disappearing saves the form.
 */
using WorkLog.Forms.Form.Views;
using WorkLog.Forms.Report.Views;
using WorkLog.Forms.WeekSelector.Views;
using WorkLog.Forms.WorkLog.ViewModels;
using Xamarin.Forms;

namespace WorkLog.Forms.WorkLog.Views
{
    public partial class WorkLogPage : ContentPage
    {
        WorkLogVM _vm;

        public WorkLogPage()
        {
            // Created before InitializeComponent, it receives the page's Navigation, which the
            // report and share view models also reuse.
            _vm = new WorkLogVM(Navigation);

            InitializeComponent();

            this.Title = "Work Log";

            viewWeekSelector.Content = new WeekSelectorView(_vm.WeekSelectorVM);
            viewForm.Content = new FormView(_vm.FormVM);
            viewReport.Content = new ReportView(_vm.ReportVM);
            viewShare.Content = new Share.Views.ShareView(_vm.ShareVM);

            BindingContext = _vm;

            _vm.PropertyChanged += (s, e) =>
            {
                UpdateUI();
            };

            UpdateUI();
        }

        protected override void OnAppearing()
        {
            if (viewReport.IsVisible)
                _vm.ReportVM.LoadCommand.Execute(null);

            if (viewForm.IsVisible)
            {
                _vm.FormVM.AppearCommand.Execute(null);
                _vm.WeekSelectorVM.AppearCommand.Execute(null);
            }

            base.OnAppearing();
        }

        void UpdateUI()
        {
            viewGeneral.IsVisible = _vm.State == WorkflowState.General;
            viewReport.IsVisible = _vm.State == WorkflowState.Report;
            viewShare.IsVisible = _vm.State == WorkflowState.Share;
        }

        protected override void OnDisappearing()
        {
            _vm.SaveCommand.Execute(null);

            base.OnDisappearing();
        }
    }
}
