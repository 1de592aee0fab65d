/*
 * Builds the work-log form for the selected week, using the stored form if one exists and
 * otherwise a default one, and then applies the settings to it. Its visible elements are exposed
 * to the view. Load runs on construction, whenever the week selector raises Updated, and in Appear
 * when the static ForceRefresh flag is set. Each change reported from the view recalculates total
 * time and pay, then saves the whole form at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using WorkLog.Core.Form.Models;
using WorkLog.Core.Form.Services;
using WorkLog.Core.Form.Settings;
using App.Forms;
using WorkLog.Forms.Common;
using WorkLog.Forms.WeekSelector.ViewModels;
using WorkLog.Forms.WorkLog.ViewModels;
using Xamarin.Forms;

namespace WorkLog.Forms.Form.ViewModels
{
    public class FormVM : BaseViewModel
    {
        #region Properties
        public FormModel Form { get; private set; }

        public List<ElementModel> Elements { get; set; } = new List<ElementModel>();

        public WorkLogVM WorkflowVM { get; }

        public ICommand SaveCommand { get; }
        public ICommand AppearCommand { get; }
        #endregion

        #region Variables
        private FormService _formService = new FormService();
        #endregion

        #region Initialization
        public FormVM(WorkLogVM workflowVM)
        {
            WorkflowVM = workflowVM;

            SaveCommand = new Command(() => Save());
            AppearCommand = new Command(async (obj) => await Appear());

            // FormId and FormDirectory are read from WorkflowVM on each Load, so reloading here
            // makes the form follow the newly selected week.
            WorkflowVM.WeekSelectorVM.Updated += (ss, ee) => Load();

            Load();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Shared by all instances; the customize screen's Save sets it, and Appear clears it after
        /// reloading.
        /// </summary>
        public static bool ForceRefresh { get; set; } = false;

        private async Task Appear()
        {
            if (ForceRefresh)
            {
                Load();
                ForceRefresh = false;
            }
        }
        #endregion

        #region Methods
        public void Load()
        {
            var settingsService = DependencyService.Get<XSettingsService>();
            var settings = settingsService.Get();
            var startsOnMonday = XSettingsUtils.GetBool(settings, "general_week_starts_on_monday", true);

            var form = _formService.Get(WorkflowVM.FormId);

            // With no stored form, a default is built for the week's first day, computed from the
            // selector's current year and week number.
            if (form == null)
            {
                var weekSelector = WorkflowVM.WeekSelectorVM;
                var weekStartDate = DateTimeUtils.GetFirstDayOfWeek(weekSelector.CurrentYear, weekSelector.CurrentWeek);

                form = _formService.GetDefault(WorkflowVM.FormDirectory, settings, weekStartDate);
            }

            // set the first day of the week based on the settings
            form.Elements[1].Hide = startsOnMonday;

            // show the correct form days
            form.Elements[8].Hide = !startsOnMonday;

            // set the title
            form.Elements.FirstOrDefault(el => el.Name == "week_name").Text = WorkflowVM.WeekSelectorVM.GetWeekTitle();

            // Form keeps every element, hidden ones included, and that is what Save persists;
            // Elements is a separate list with the hidden ones removed, for binding.
            this.Form = form;
            var tmpElements = new List<ElementModel>(Form.Elements);
            tmpElements.RemoveAll(d => d.Hide);
            Elements = tmpElements;
            OnPropertyChanged(nameof(Elements));
            UpdateTotalTime();
        }

        /// <summary>
        /// The name argument is not used; every reported change triggers a recalculation and a full
        /// save.
        /// </summary>
        public void PropertyChanged(string name)
        {
            UpdateTotalTime();
            SaveCommand.Execute(null);
        }

        private void UpdateTotalTime()
        {
            var time = Elements.FirstOrDefault(el => el.Name == "total_time");
            if (time == null)
                return;

            // Elements already excludes hidden items, so the Hide test only matters if an element
            // is hidden after Load.
            var times = Elements.Where(el => el.Type == "day" && !el.Hide).ToArray();
            double totaltime = 0;
            foreach (var day in times)
            {
                // A NoWork day adds nothing even if it has a Time, e.g. days of 8, 8 and a NoWork
                // 5 total 16.
                totaltime += day.NoWork ? 0 : day.Time;
            }
            time.Value = totaltime.ToString();
            time.OnPropertyChanged(nameof(time.Value));

            var ratehourly = Elements.FirstOrDefault(el => el.Name == "rate_hourly");

            // If rate_hourly is missing or not a number, TryParse leaves 0, so the pay comes out
            // as 0 rather than failing.
            double.TryParse(ratehourly?.Value, out var ratehourlyValue);
            var totalpay = totaltime * ratehourlyValue;

            var element = Elements.FirstOrDefault(el => el.Name == "total_pay");
            if (element != null)
            {
                // For example, 16 hours at 25.5 gives "$408.00"; the dollar sign is fixed text.
                element.Value = $"${totalpay:0.00}";
                element.OnPropertyChanged(nameof(element.Value));
            }
        }

        private void Save()
        {
            _formService.Save(Form, WorkflowVM.FormDirectory);
        }
        #endregion
    }
}
