/*
 * Holds the week currently shown in a week picker and builds its date-range title. The constructor
 * starts at today's year and week and builds the title immediately. The back and next commands
 * step the week, rebuild the title, then raise Updated so listeners can read the new values. A
 * static ForceRefresh flag, shared by all instances, lets the title be rebuilt the next time the
 * view appears. The week-start setting is only read while the title is built.
 */
using System;
using System.Threading.Tasks;
using WorkLog.Core.Form.Services;
using WorkLog.Core.Form.Settings;
using App.Forms;
using WorkLog.Forms.Common;
using Xamarin.Forms;

namespace WorkLog.Forms.WeekSelector.ViewModels
{
    public class WeekSelectorVM : BaseViewModel
    {
        public int CurrentYear { get; set; }
        public int CurrentWeek { get; set; }

        public string WeekTitle { get; set; }

        public Command BackCommand { get; set; }
        public Command NextCommand { get; set; }

        public Command AppearCommand { get; set; }

        /// <summary>
        /// Raised only after CurrentWeek changes and WeekTitle has already been rebuilt.
        /// </summary>
        public event EventHandler Updated;

        public WeekSelectorVM()
        {
            this.BackCommand = new Command(async () => await this.OnBackCommand());
            this.NextCommand = new Command(async () => await this.OnNextCommand());
            this.AppearCommand = new Command(async () => await this.Appear());
            this.CurrentYear = DateTime.Now.Year;
            this.CurrentWeek = DateTimeUtils.GetCurrentWeekNumber();
            this.Invalidate();
        }

        /// <summary>
        /// Static, so one instance's Appear clears it for all the others.
        /// </summary>
        public static bool ForceRefresh
        {
            get;
            set;
        }

        async private Task Appear()
        { 
           // Rebuilds the title once per request, then clears the flag so later appearances skip
           // the work.
           if(WeekSelectorVM.ForceRefresh == true)
            {
                this.Invalidate();
                WeekSelectorVM.ForceRefresh = false;
            }  
        }

        public string GetWeekTitle()
        { 
            var settings = DependencyService.Get<XSettingsService>().Get();
            // The setting is read on every call, so a changed week-start preference shows up at
            // the next Invalidate.
            var startOnMonday = XSettingsUtils.GetBool(settings, "general_week_starts_on_monday", true);

            var d = DateTimeUtils.GetFirstDayOfWeek(this.CurrentYear, this.CurrentWeek); 
            // Adds one day to the returned start, e.g. Jan 7 becomes Jan 8, with the end Jan 14.
            if(startOnMonday)
                    d = d.AddDays(1);
            // Six days after the start, so the title covers an inclusive seven-day span.
            var last = d.AddDays(6);

            return $"{d:MMM dd, yyy} - {last:MMM dd, yyy}";
        }

        public void Invalidate()
        {
            this.WeekTitle = this.GetWeekTitle();
            // The WeekTitle setter raises no notification, so bound views update only through this
            // call.
            this.OnPropertyChanged("WeekTitle");
        }

        async private Task OnBackCommand()
        {
            // Only the week changes and CurrentYear stays fixed, so from week 1 this gives week 0.
            this.CurrentWeek = this.CurrentWeek - 1;
            this.Invalidate();
            this.Updated?.Invoke(this, EventArgs.Empty);
        }

        async private Task OnNextCommand()
        {
            this.CurrentWeek = this.CurrentWeek + 1;
            this.Invalidate();
            this.Updated?.Invoke(this, EventArgs.Empty);
        }
    }
}
