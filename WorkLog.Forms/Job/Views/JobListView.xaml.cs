/*
 * Hosts the job list bound to a JobListVM. It shows the empty-state panel whenever the list has no
 * items and forwards taps on "job" items to the view model's selection command.
 */
using System;
using WorkLog.Core.Form.Settings;
using WorkLog.Forms.Job.ViewModels;
using Xamarin.Forms;

namespace WorkLog.Forms.Job.Views
{
    public partial class JobListView : ContentView
    {
        JobListVM _vm;

        public JobListView(JobListVM jobListVM)
        {
            _vm = jobListVM;
            _vm.PropertyChanged += (ss, ee) =>
            {
                UpdateUI();
            };

            BindingContext = _vm;
            InitializeComponent();

            App.Tools.AppAnalytics.PageView(this);

            // Called once explicitly so the panel matches the starting list, since no property
            // change has been raised yet.
            UpdateUI();
        }

        void UpdateUI()
        {
            noPanel.IsVisible = _vm.JobList.Count == 0;
        }

        private void OnItemSelected(object sender, Xamarin.Forms.SelectedItemChangedEventArgs e)
        {
            var element = e.SelectedItem as XElementModel;

            if (element == null)
                return;

            // Clearing the selection lets the same row be tapped again. This re-enters the handler
            // with a null item, which the check above returns on.
            this.ItemsListView.SelectedItem = null;
            if (element.Type != "job")
                return;

            _vm.ItemSelectedCommand.Execute(element);
        }
    }
}
