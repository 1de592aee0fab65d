/*
 * Drives the timesheet's Preview segment and the Customize Report page through AppDriver. It
 * checks that edits reach the stored settings, the previewed PDF and the sheet. Preview taps the
 * segment and reads the PDF file that the PDFWebView points at. Customize opens the page from the
 * Settings tab, and Item finds a setting's row by the name of its bound XElementModel. Each test
 * leaves Customize with Back before reading Setting, the preview or the sheet.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using WorkLog.Core.Form.Services;
using WorkLog.Core.Form.Settings;
using WorkLog.Forms;
using WorkLog.Forms.Common;
using WorkLog.Forms.Customize.Views;
using WorkLog.Forms.Report.Views;
using WorkLog.Forms.WorkLog.Views;
using WorkLog.Forms.XForm.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Headless;
using Xunit;

namespace WorkLog.Tests.Jobs
{
    /// <summary>
    /// The preview segment and the report settings (Customize Report), with the company logo.
    /// </summary>
    public class ReportSettingsTests
    {
        /// <summary>A 2x2 red PNG.</summary>
        private static readonly byte[] Png = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAIAAAACCAIAAAD91JpzAAAAEElEQVR4nGP4z8AARAwQCgAf7gP9i18U1AAAAABJRU5ErkJggg==");

        public ReportSettingsTests()
        {
            // Fixes formatting for expected text such as "$800.00" and the ddd, MMM dd day labels.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        }

        /// <summary>Taps the Preview segment and returns the preview's PDF as shown.</summary>
        private static byte[] Preview(WorkLogPage page)
        {
            AppDriver.Tap(page, "Preview");
            // The view's Uri is a plain file path here, so it can be read directly.
            return File.ReadAllBytes(AppDriver.Find<PDFWebView>(page).Uri);
        }

        /// <summary>Taps the preview's report settings button.</summary>
        private static void OpenSettings(WorkLogPage page) => AppDriver.Find<ImageButton>(AppDriver.Find<ReportView>(page)).SendClicked();

        /// <summary>Opens Customize Report from the Settings tab's list.</summary>
        private static CustomizePage Customize(AppDriver driver)
        {
            // The Settings tab is the main page's second child.
            var main = (MainPage)((NavigationPage)driver.App.MainPage).CurrentPage;
            main.CurrentPage = main.Children[1];
            var list = AppDriver.Find<ListView>(main.CurrentPage);
            list.SelectedItem = ((IEnumerable<XElementModel>)list.ItemsSource).Single(i => i.Text == "Customize Report");
            return Assert.IsType<CustomizePage>(driver.Top);
        }

        /// <summary>The views of the Customize list, one per setting.</summary>
        private static IList<View> Items(CustomizePage page) => ((StackLayout)((ScrollView)page.Content).Content).Children;

        /// <summary>The control of type T on the setting's row.</summary>
        private static T Item<T>(CustomizePage page, string name) where T : Element
        {
            // Takes the first row whose bound element has this name. Section rows and setting rows
            // share the list.
            return AppDriver.Find<T>(Items(page).First(v => ((XElementModel)v.BindingContext).Name == name));
        }

        /// <summary>
        /// Reads through a new service, so it sees what was saved to the file. It returns null for
        /// an empty or missing value.
        /// </summary>
        private static string Setting(string name) => XSettingsUtils.Get(new XSettingsService().Get(), name, null);

        /// <summary>Leaves the top page by the platform's back button.</summary>
        private static void Back(AppDriver driver) => driver.App.MainPage.SendBackButtonPressed();

        [Fact]
        public void PreviewShowsTheCurrentSheetsPdfAndItsButtonOpensCustomizeReport()
        {
            using (var driver = new AppDriver())
            {
                var page = TimesheetTests.Start(driver);
                // Queues "20" as the answer to the prompt that the hourly-rate row opens.
                AppDriver.Answers("20");
                TimesheetTests.Sheet(page).SelectedItem = TimesheetTests.Row(page, "rate_hourly");

                var text = PdfText.Read(Preview(page));

                Assert.Equal(Path.Combine(driver.Home.Documents, "preview.pdf"), AppDriver.Find<PDFWebView>(page).Uri);
                // The sheet's title, which is its week, is a whole line of the PDF.
                Assert.Contains(TimesheetTests.Title(page) + "\n", text);
                Assert.Contains("$20  per hour\n", text);
                // $800.00 is the default 40 hours at 20 per hour.
                Assert.Contains("$800.00\n", text);
                Assert.Contains("Hours Report\n", text);
                OpenSettings(page);
                Assert.IsType<CustomizePage>(driver.Top);
            }
        }

        [Fact]
        public void CustomizeListsEverySettingSavesEditsOnLeavingAndTheSheetFollows()
        {
            using (var driver = new AppDriver())
            {
                var page = TimesheetTests.Start(driver);
                var customize = Customize(driver);
                var settings = new XSettingsService().Get().Elements;
                // Customize shows one row per stored setting, in the same order, each labelled
                // with that setting's Text.
                Assert.Equal(settings.Select(s => s.Name), Items(customize).Select(v => ((XElementModel)v.BindingContext).Name));
                Assert.Equal(settings.Select(s => s.Text), Items(customize).Select(v => AppDriver.Find<Label>(v, l => !string.IsNullOrEmpty(l.Text)).Text));
                // The row view types follow the setting types: sections, the logo image, toggles
                // for true/false values and entries for text.
                Assert.Equal(new[] { "SectionView", "ImageView", "ToggleView", "SectionView", "EntryView", "EntryView", "SectionView", "ToggleView", "ToggleView", "ToggleView", "ToggleView", "SectionView", "EntryView" },
                    Items(customize).Select(v => v.GetType().Name));

                Item<Switch>(customize, "general_week_starts_on_monday").IsToggled = false;
                Item<Entry>(customize, "terms_title").Text = "Timesheet";
                Back(driver);

                Assert.Equal("False", Setting("general_week_starts_on_monday"));
                Assert.Equal("Timesheet", Setting("terms_title"));
                var main = (MainPage)driver.Top.Parent;
                main.CurrentPage = main.Children[0];
                // This is the Sunday of the current week. Once the week no longer starts on
                // Monday, the sheet's title begins there.
                var sunday = DateTime.Today.AddDays(-(int)DateTime.Today.DayOfWeek);
                Assert.Equal(TimesheetTests.Week(sunday), TimesheetTests.Title(page));
            }
        }

        [Fact]
        public void WeekStartPicksWhichSundayRowOfTheSavedSheetShowsAndCounts()
        {
            using (var driver = new AppDriver())
            {
                var page = TimesheetTests.Start(driver);
                var sunday = DateTime.Today.AddDays(-(int)DateTime.Today.DayOfWeek);
                // Sunday now ends at 14:00, so the Monday-based week totals 45: 40 from the
                // weekdays plus 5 for Sunday.
                var edit = TimesheetTests.Edit(driver, page, "Sun");
                edit.FindByName<TimePicker>("pickerEnd").Time = new TimeSpan(14, 0, 0);
                TimesheetTests.Leave(edit.FindByName<TimePicker>("pickerEnd"));
                TimesheetTests.Save(edit);
                Assert.Equal("45", TimesheetTests.Row(page, "total_time").Value);

                Item<Switch>(Customize(driver), "general_week_starts_on_monday").IsToggled = false;
                Back(driver);
                var main = (MainPage)driver.Top.Parent;
                main.CurrentPage = main.Children[0];

                // With a Sunday start, the rows run from this week's Sunday to the next Saturday.
                // The edited Sunday came after Monday, so it drops out and the total returns to
                // 40.
                var days = TimesheetTests.Rows(page).Where(r => r.Type == "day").Select(r => r.DayLong).ToList();
                Assert.Equal(sunday.ToString("ddd, MMM dd"), days.First());
                Assert.Equal(sunday.AddDays(6).ToString("ddd, MMM dd"), days.Last());
                Assert.Equal("40", TimesheetTests.Row(page, "total_time").Value);
            }
        }

        [Fact]
        public void CameraLogoIsStoredDrawnInThePreviewAndDeletedOnConfirm()
        {
            using (var driver = new AppDriver())
            {
                var page = TimesheetTests.Start(driver);
                var picture = Path.Combine(driver.Home.Documents, "..", "camera.png");
                File.WriteAllBytes(picture, Png);
                Environment.SetEnvironmentVariable("WORKLOG_CAMERA_PICTURE", picture);
                // There is no logo yet, so the preview has no image.
                Assert.Equal(0, PdfText.ImageCount(Preview(page)));
                OpenSettings(page);
                var customize = Assert.IsType<CustomizePage>(driver.Top);

                Item<ImageButton>(customize, "general_company_logo").SendClicked();
                var logo = (XElementModel)Item<ImageView>(customize, "general_company_logo").BindingContext;
                // The picture is copied from the camera asynchronously, as on a phone.
                Assert.True(SpinWait.SpinUntil(() => !string.IsNullOrEmpty(logo.Value), 5000));
                var value = logo.Value;
                var file = Path.Combine(driver.Home.Documents, "Settings", value);
                // The stored value is relative to Documents/Settings and starts with content/. The
                // file there is a byte copy of the picture.
                Assert.StartsWith("content/", value);
                Assert.Equal(Png, File.ReadAllBytes(file));
                Back(driver);

                Assert.Equal(value, Setting("general_company_logo"));
                // Leaving Customize rewrote the preview, which now draws the logo without another
                // tap on Preview.
                Assert.Equal(1, PdfText.ImageCount(File.ReadAllBytes(AppDriver.Find<PDFWebView>(page).Uri)));

                OpenSettings(page);
                // Tapping the logo button again asks for confirmation, so "Yes" is queued first.
                AppDriver.Answers("Yes");
                Item<ImageButton>((CustomizePage)driver.Top, "general_company_logo").SendClicked();
                Back(driver);

                // The confirmation deletes the file and clears the setting, and the rewritten
                // preview has no image.
                Assert.False(File.Exists(file));
                Assert.Null(Setting("general_company_logo"));
                Assert.Equal(0, PdfText.ImageCount(File.ReadAllBytes(AppDriver.Find<PDFWebView>(page).Uri)));
            }
        }

        [Fact]
        public void ResetRestoresTheDefaultsOnlyOnYes()
        {
            using (var driver = new AppDriver())
            {
                TimesheetTests.Start(driver);
                var customize = Customize(driver);
                Item<Entry>(customize, "file_name").Text = "mine";
                Back(driver);
                // The page is reopened so that it shows the saved "mine" value.
                customize = Customize(driver);
                var reset = customize.ToolbarItems.Single(t => t.Text == "Reset");

                // With "No", both the entry and the stored value stay as they were.
                AppDriver.Answers("No");
                ((IMenuItemController)reset).Activate();
                Assert.Equal("Please confirm the reset of all values to default.", HeadlessPlatform.Dialogs.Last().Message);
                Assert.Equal("mine", Item<Entry>(customize, "file_name").Text);
                Assert.Equal("mine", Setting("file_name"));

                AppDriver.Answers("Yes");
                ((IMenuItemController)reset).Activate();
                // With "Yes", hourstracker is restored on the open page and in the file
                // immediately, without leaving the page.
                Assert.Equal("hourstracker", Item<Entry>(customize, "file_name").Text);
                Assert.Equal("hourstracker", Setting("file_name"));
            }
        }

        [Theory]
        [InlineData("report_add_weekends", "Sat, ")]
        [InlineData("report_add_notes", "Notes")]
        public void PreviewFollowsAReportToggleTurnedOff(string name, string gone)
        {
            using (var driver = new AppDriver())
            {
                var page = TimesheetTests.Start(driver);
                Assert.Contains(gone, PdfText.Read(Preview(page)));
                OpenSettings(page);

                Item<Switch>((CustomizePage)driver.Top, name).IsToggled = false;
                Back(driver);

                // Leaving Customize has already rewritten the preview file, so no tap on Preview
                // is needed.
                var text = PdfText.Read(File.ReadAllBytes(AppDriver.Find<PDFWebView>(page).Uri));
                Assert.DoesNotContain(gone, text);
                Assert.Contains("Fri, ", text);
            }
        }
    }
}
