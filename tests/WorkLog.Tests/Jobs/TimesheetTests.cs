/*
 * Exercises the Hours Report tab, the first child of the main page, through its view model and the
 * sheet's ListView. The tests cover moving between weeks, editing a day, prompting for the hourly
 * rate and reading the total rows, and they check the week's form.json under Documents/Forms. The
 * static helpers find the week selector's label, the sheet and its rows, open a day's edit page by
 * selecting its row, and save it through the toolbar. A new week in these tests shows 40 hours at
 * a rate of 30, so $1200.00, and each expected total below is traced from those numbers.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using WorkLog.Core.Form.Models;
using WorkLog.Forms;
using WorkLog.Forms.Form.Views;
using WorkLog.Forms.WeekSelector.Views;
using WorkLog.Forms.WorkLog.ViewModels;
using WorkLog.Forms.WorkLog.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Headless;
using Xunit;

namespace WorkLog.Tests.Jobs
{
    /// <summary>
    /// The Hours Report tab's sheet: week navigation, a day's edit, the hourly rate and the totals.
    /// </summary>
    public class TimesheetTests
    {
        /// <summary>The Sunday that starts today's week.</summary>
        private static readonly DateTime Sunday = DateTime.Today.AddDays(-(int)DateTime.Today.DayOfWeek);

        /// <summary>
        /// xUnit builds a new instance for each test, so every test runs under the invariant
        /// culture. The month names in titles and day rows, and the dot in amounts such as
        /// $1200.00, depend on it.
        /// </summary>
        public TimesheetTests()
        {
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        }

        /// <summary>Starts the app and returns its Hours Report tab.</summary>
        internal static WorkLogPage Start(AppDriver driver)
        {
            var main = (MainPage)((NavigationPage)driver.Start().MainPage).CurrentPage;
            return (WorkLogPage)main.Children[0];
        }

        internal static WorkLogVM Vm(WorkLogPage page) => (WorkLogVM)page.BindingContext;

        /// <summary>
        /// The week's title is the text of a Label found inside the page's WeekSelectorView.
        /// </summary>
        internal static string Title(WorkLogPage page) => AppDriver.Find<Label>(AppDriver.Find<WeekSelectorView>(page)).Text;

        /// <summary>The week's title for the seven days from first.</summary>
        internal static string Week(DateTime first) => first.ToString("MMM dd, yyy") + " - " + first.AddDays(6).ToString("MMM dd, yyy");

        internal static ListView Sheet(WorkLogPage page) => AppDriver.Find<ListView>(AppDriver.Find<FormView>(page));

        /// <summary>The rows the sheet shows.</summary>
        internal static List<ElementModel> Rows(WorkLogPage page) => ((IEnumerable<ElementModel>)Sheet(page).ItemsSource).ToList();

        /// <summary>
        /// Matches a row by Name, such as total_pay, or by the start of its DayLong, so "Mon" finds
        /// the Monday row; the first match wins.
        /// </summary>
        internal static ElementModel Row(WorkLogPage page, string name) => Rows(page).First(e => e.Name == name || e.DayLong?.StartsWith(name) == true);

        /// <summary>
        /// The DayLong texts expected for the seven day rows from first, in the "ddd, MMM dd" form
        /// the rows use.
        /// </summary>
        private static string[] Days(DateTime first) => Enumerable.Range(0, 7).Select(i => first.AddDays(i).ToString("ddd, MMM dd")).ToArray();

        /// <summary>The week's sheet as saved in Documents/Forms/&lt;year-week&gt;/form.json.</summary>
        private static FormModel Saved(AppDriver driver, string formId)
        {
            return JsonConvert.DeserializeObject<FormModel>(File.ReadAllText(Path.Combine(driver.Home.Documents, "Forms", formId, "form.json")));
        }

        /// <summary>Opens the day's edit page by selecting its row.</summary>
        internal static EditItemPage Edit(AppDriver driver, WorkLogPage page, string day)
        {
            Sheet(page).SelectedItem = Row(page, day);
            // Selecting the row pushes the edit page, which must then be the top page.
            return Assert.IsType<EditItemPage>(driver.Top);
        }

        /// <summary>Focuses and leaves the view, as the platform does when the user moves on.</summary>
        internal static void Leave(VisualElement view)
        {
            ((IElementController)view).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
            ((IElementController)view).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
        }

        /// <summary>
        /// Runs the Save toolbar item as a tap would; Single fails the test unless exactly one
        /// exists.
        /// </summary>
        internal static void Save(EditItemPage edit) => ((IMenuItemController)edit.ToolbarItems.Single(t => t.Text == "Save")).Activate();

        [Fact]
        public void BackAndNextMoveAWeekAndShowThatWeeksSavedOrNewSheet()
        {
            using (var driver = new AppDriver())
            {
                var page = Start(driver);
                var vm = Vm(page);
                // The sheet's week begins on the Monday after today's Sunday, so the title spans
                // that Monday to the following Sunday.
                Assert.Equal(Week(Sunday.AddDays(1)), Title(page));
                // FormId is year-week, and the number after the dash is kept for the check after
                // Back.
                var week = int.Parse(vm.FormId.Split('-')[1]);

                AppDriver.Tap(page, "Back");

                Assert.Equal(Week(Sunday.AddDays(-6)), Title(page));
                // Back lowers only the week number, and FormDirectory is the matching folder under
                // Documents/Forms.
                Assert.Equal($"{DateTime.Today.Year}-{week - 1}", vm.FormId);
                Assert.Equal(Path.Combine(driver.Home.Documents, "Forms", vm.FormId), vm.FormDirectory);
                Assert.Equal(Days(Sunday.AddDays(-6)), Rows(page).Where(r => r.Type == "day").Select(r => r.DayLong));
                Assert.Equal("40", Row(page, "total_time").Value);
                Assert.Equal("$1200.00", Row(page, "total_pay").Value);

                // The rate prompt that opens when rate_hourly is selected takes the queued answer
                // 25, on last week's sheet.
                AppDriver.Answers("25");
                Sheet(page).SelectedItem = Row(page, "rate_hourly");
                AppDriver.Tap(page, "Next");
                // Next returns to this week, which still shows its own rate of 30.
                Assert.Equal("30", Row(page, "rate_hourly").Value);
                AppDriver.Tap(page, "Back");

                // Back reads the earlier week's 25 again, so pay is 40 × 25 = $1000.00.
                Assert.Equal("25", Row(page, "rate_hourly").Value);
                Assert.Equal("$1000.00", Row(page, "total_pay").Value);
            }
        }

        [Fact]
        public void SavedDayEditGoesBackToTheSheetWithNewTotalsAndIntoTheWeeksFile()
        {
            using (var driver = new AppDriver())
            {
                var page = Start(driver);
                var edit = Edit(driver, page, "Mon");
                Assert.Equal(Sunday.AddDays(1).ToString("ddd, MMM dd"), edit.Title);
                var start = edit.FindByName<TimePicker>("pickerStart");
                var end = edit.FindByName<TimePicker>("pickerEnd");
                Assert.Equal(new TimeSpan(9, 0, 0), start.Time);

                start.Time = new TimeSpan(8, 0, 0);
                // Leaving each picker is what updates the hours entry: 8:00 to 17:30 gives 9.5.
                Leave(start);
                end.Time = new TimeSpan(17, 30, 0);
                Leave(end);
                Assert.Equal("9.5", AppDriver.Find<Entry>(edit).Text);
                AppDriver.Find<Editor>(edit).Text = "Site visit";
                Save(edit);

                Assert.Same(page, driver.Top);
                // Monday counted 8 hours before, so 40 − 8 + 9.5 = 41.5 hours, and 41.5 × 30 =
                // $1245.00.
                Assert.Equal("41.5", Row(page, "total_time").Value);
                Assert.Equal("$1245.00", Row(page, "total_pay").Value);
                // Monday is the element at index 2 of the list read back from the saved file.
                var monday = Saved(driver, Vm(page).FormId).Elements[2];
                Assert.Equal(new TimeSpan(8, 0, 0), monday.Start);
                Assert.Equal(9.5, monday.Time);
                Assert.Equal("Site visit", monday.Notes);
                Assert.Contains(Saved(driver, Vm(page).FormId).Elements, e => e.Name == "total_pay" && e.Value == "$1245.00");
            }
        }

        [Fact]
        public void RatePromptStoresTheTypedRateAndCancelKeepsIt()
        {
            using (var driver = new AppDriver())
            {
                var page = Start(driver);
                // Answers the next prompts in order: 12.5 for the first, and null to cancel the
                // second.
                AppDriver.Answers("12.5", null);

                Sheet(page).SelectedItem = Row(page, "rate_hourly");

                // The prompt opens with the current rate, 30, and pay becomes 40 × 12.5 = $500.00.
                Assert.Equal("30", HeadlessPlatform.Dialogs.Single().InitialValue);
                Assert.Equal("12.5", Row(page, "rate_hourly").Value);
                Assert.Equal("$500.00", Row(page, "total_pay").Value);
                Assert.Contains(Saved(driver, Vm(page).FormId).Elements, e => e.Name == "rate_hourly" && e.Value == "12.5");

                Sheet(page).SelectedItem = Row(page, "rate_hourly");

                // The second prompt starts from the stored 12.5, and cancelling it changes neither
                // the rate nor the pay.
                Assert.Equal("12.5", HeadlessPlatform.Dialogs.Last().InitialValue);
                Assert.Equal("12.5", Row(page, "rate_hourly").Value);
                Assert.Equal("$500.00", Row(page, "total_pay").Value);
            }
        }

        [Fact]
        public void BackingOutOfADayWithoutSaveLeavesItUnchanged()
        {
            using (var driver = new AppDriver())
            {
                var page = Start(driver);
                var edit = Edit(driver, page, "Tue");
                AppDriver.Find<Switch>(edit).IsToggled = true;
                AppDriver.Find<Editor>(edit).Text = "Off";

                // The back press leaves the edit page without Save, so the toggled switch and the
                // notes must not reach the row.
                driver.App.MainPage.SendBackButtonPressed();

                Assert.Same(page, driver.Top);
                var tuesday = Row(page, "Tue");
                Assert.False(tuesday.NoWork);
                Assert.Null(tuesday.Notes);
                Assert.Equal("40", Row(page, "total_time").Value);
            }
        }

        [Fact]
        public void NoWorkDayCountsZeroHours()
        {
            using (var driver = new AppDriver())
            {
                var page = Start(driver);
                var edit = Edit(driver, page, "Wed");

                AppDriver.Find<Switch>(edit).IsToggled = true;
                Save(edit);

                Assert.True(Row(page, "Wed").NoWork);
                // Wednesday's 8 hours drop out, leaving 32 hours, and 32 × 30 = $960.00.
                Assert.Equal("32", Row(page, "total_time").Value);
                Assert.Equal("$960.00", Row(page, "total_pay").Value);
            }
        }

        [Fact]
        public void UnparsableRateGivesZeroPay()
        {
            using (var driver = new AppDriver())
            {
                var page = Start(driver);
                AppDriver.Answers("abc");

                Sheet(page).SelectedItem = Row(page, "rate_hourly");

                Assert.Equal("abc", Row(page, "rate_hourly").Value);
                // A rate that does not parse is kept as typed, and pay is computed as zero.
                Assert.Equal("$0.00", Row(page, "total_pay").Value);
            }
        }

        [Fact]
        public void BackFromWeekOneShowsThePreviousSundayWeek()
        {
            using (var driver = new AppDriver())
            {
                var page = Start(driver);
                // Taps Back until the sheet is week 1 of this year, once for each earlier week.
                while (Vm(page).FormId != $"{DateTime.Today.Year}-1")
                {
                    AppDriver.Tap(page, "Back");
                }
                var jan1 = new DateTime(DateTime.Today.Year, 1, 1);
                // first is the Sunday on or before the year's first day. If that day is a
                // Wednesday, first is three days earlier, week 1 starts the Monday after first,
                // and week 0 starts the Monday before it.
                var first = jan1.AddDays(-(int)jan1.DayOfWeek);
                Assert.Equal(Week(first.AddDays(1)), Title(page));

                AppDriver.Tap(page, "Back");

                // Week 0 keeps this year in its FormId and shows the seven days from the Monday
                // before first.
                Assert.Equal($"{DateTime.Today.Year}-0", Vm(page).FormId);
                Assert.Equal(Week(first.AddDays(-6)), Title(page));
                Assert.Equal(Days(first.AddDays(-6)), Rows(page).Where(r => r.Type == "day").Select(r => r.DayLong));
            }
        }

        [Fact]
        public void NextPastTheYearsLastWeekKeepsCountingWeeks()
        {
            using (var driver = new AppDriver())
            {
                var page = Start(driver);
                var week = int.Parse(Vm(page).FormId.Split('-')[1]);
                var sunday = Sunday;
                // Taps Next one week at a time until sunday is the first Sunday of next year,
                // counting each tap.
                while (sunday.Year <= DateTime.Today.Year)
                {
                    AppDriver.Tap(page, "Next");
                    sunday = sunday.AddDays(7);
                    week++;
                }

                // The week count goes past the year's last week, and the FormId keeps this year's
                // number instead of restarting at week 1.
                Assert.Equal($"{DateTime.Today.Year}-{week}", Vm(page).FormId);
                Assert.Equal(Week(sunday.AddDays(1)), Title(page));
                Assert.Equal(Days(sunday.AddDays(1)), Rows(page).Where(r => r.Type == "day").Select(r => r.DayLong));
            }
        }
    }
}
