/*
 * Coordinates the work-log screen: it holds the selected year and week as FormId and
 * FormDirectory, owns the week selector, form, report and share view models, and switches between
 * the General, Report and Share states. The week selector's Updated event recomputes the form
 * identity. A report file-save request and Save both run the form's SaveCommand. Selecting the
 * Report segment reloads the report before State changes.
 */
using App.Forms;
using WorkLog.Forms.Common;
using Xamarin.Forms;

namespace WorkLog.Forms.WorkLog.ViewModels
{
    public class WorkLogVM : BaseViewModel
    {
        public WorkflowState State { get; set; }

        public Command SaveCommand { get; set; }

        public int SelectedSegment { get; set; }

        public Command SegmentChangedCommand { get; set; }

        public WeekSelector.ViewModels.WeekSelectorVM WeekSelectorVM { get; set; }

        public Form.ViewModels.FormVM FormVM { get; set; }

        public Report.ViewModels.ReportVM ReportVM { get; set; }

        public Share.ViewModels.ShareVM ShareVM { get; set; }

        public string FormId { get; set; }

        public string FormDirectory { get; set; }

        public WorkLogVM(INavigation navigation)
        {
            Navigation = navigation;

            SaveCommand = new Command((obj) => Save(obj));

            WeekSelectorVM = new WeekSelector.ViewModels.WeekSelectorVM();
            WeekSelectorVM.Updated += (ss, ee) =>
            {
                Load();
            };

            // Runs before FormVM and the other child view models are built, so FormId and
            // FormDirectory are already set when those models are handed this instance.
            Load();

            FormVM = new Form.ViewModels.FormVM(this);

            ReportVM = new Report.ViewModels.ReportVM(this, FormVM) { Navigation = Navigation };
            ReportVM.FileSaveRequest += (ss, ee) =>
            {
                FormVM.SaveCommand.Execute(null);
            };

            ShareVM = new Share.ViewModels.ShareVM(this, ReportVM) { Navigation = Navigation };

            SegmentChangedCommand = new Command((obj) => SegmentChanged(obj));
        }

        void Load()
        {
            int year = WeekSelectorVM.CurrentYear;
            int week = WeekSelectorVM.CurrentWeek;

            // The week is not zero-padded, so week 7 yields a suffix of "-7".
            FormId = $"{year}-{week}";
            FormDirectory = Core.Form.Tools.FormDir.GetFormDirectory(FormId);
        }

        void Save(object param)
        {
            FormVM.SaveCommand.Execute(null);
        }

        void SegmentChanged(object param)
        {
            var state = WorkflowState.General;

            // Any index outside 0 to 2 keeps the General default.
            switch (SelectedSegment)
            {
                case 0:
                    state = WorkflowState.General;
                    break;
                case 1:
                    state = WorkflowState.Report;
                    break;
                case 2:
                    state = WorkflowState.Share;
                    break;
            }

            // Returning when the state is unchanged avoids reloading the report and raising a
            // change for a repeated selection.
            if (State == state)
                return;

            if (state == WorkflowState.Report)
                ReportVM.LoadCommand.Execute(null);

            State = state;
            OnPropertyChanged(nameof(State));
        }
    }
}
