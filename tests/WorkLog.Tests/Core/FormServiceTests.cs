/*
 * Tests how WorkLog.Core creates, saves and reads week sheets, and the FormExt helpers for issues
 * and the project picture. Each test gets its own TestHome, whose Documents folder holds the Forms
 * folders the service writes to. Each test also runs under the invariant culture, so that day
 * labels and values format the same on every machine. Sheets are built for the week that starts on
 * Sunday 5 Jan 2025 and are read back from their form folder; the helper tests use element lists
 * built by hand.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using WorkLog.Core.Form.Models;
using WorkLog.Core.Form.Services;
using WorkLog.Core.Form.Settings;
using WorkLog.Core.Form.Tools;
using Xunit;

namespace WorkLog.Tests.Core
{
    public class FormServiceTests : IDisposable
    {
        private readonly TestHome _home = new TestHome();

        public FormServiceTests()
        {
            // Labels such as "Sun, Jan 05" depend on the current culture, and xUnit builds a new
            // instance for each test, so every test starts with the invariant culture.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        }

        public void Dispose()
        {
            _home.Dispose();
        }

        /// <summary>
        /// A new sheet for the week of Sunday 5 Jan 2025 with default settings, in its form folder.
        /// </summary>
        internal static FormModel NewSheet(XSettingsModel settings = null)
        {
            // A new Guid gives every sheet its own folder, so sheets made by different tests never
            // share files.
            var id = Guid.NewGuid().ToString();
            return new FormService().GetDefault(FormDir.GetFormDirectory(id), settings ?? new XSettingsService().Get(), new DateTime(2025, 1, 5));
        }

        [Fact]
        public void NewWeekSheetHasHeaderEightDaysAndTotals()
        {
            var settings = new XSettingsService().Get();
            var form = NewSheet(settings);

            Assert.Same(settings, form.Settings);
            // Twelve elements: a header, eight days from Sunday through the following Sunday
            // inclusive, then the three total rows.
            Assert.Equal(new[] { "header", "day", "day", "day", "day", "day", "day", "day", "day", "total_time", "rate_hourly", "total_pay" },
                form.Elements.Select(el => el.Type));
            var days = FormExt.GetDays(form);
            Assert.Equal(new[] { "Sun", "Mon", "Tue", "Wed", "Thu", "Fri", "Sat", "Sun" }, days.Select(d => d.Day));
            Assert.Equal("Sun, Jan 05", days[0].DayLong);
            Assert.Equal("Mon, Jan 06", days[1].DayLong);
            Assert.Equal("Sun, Jan 12", days[7].DayLong);
            // Default hours are eight on each weekday and none on either Sunday or on Saturday;
            // Monday, at index 1, ends at 17:00.
            Assert.Equal(new double[] { 0, 8, 8, 8, 8, 8, 0, 0 }, days.Select(d => d.Time));
            Assert.Equal(new TimeSpan(17, 0, 0), days[1].End);
            Assert.Equal("30", form.Elements.Single(el => el.Type == "rate_hourly").Value);
        }

        [Fact]
        public void ALogoInASubfolderOfDocumentsIsCopiedIntoTheNewSheetsFolder()
        {
            var settings = new XSettingsService().Get();
            // The logo setting is a path relative to Documents, and the copy keeps that relative
            // path under the sheet's folder, here Documents/Forms/week/logos/logo.png.
            XSettingsUtils.Set(settings, "general_company_logo", "logos/logo.png");
            Directory.CreateDirectory(Path.Combine(_home.Documents, "logos"));
            File.WriteAllText(Path.Combine(_home.Documents, "logos", "logo.png"), "logo");

            new FormService().GetDefault(FormDir.GetFormDirectory("week"), settings, new DateTime(2025, 1, 5));

            Assert.Equal("logo", File.ReadAllText(Path.Combine(_home.Documents, "Forms", "week", "logos", "logo.png")));
        }

        [Fact]
        public void SavedSheetComesBackFromItsFolder()
        {
            var form = NewSheet();
            // Index 0 is the header and index 1 is the first Sunday, so index 2 is Monday; its
            // default time of 8 is checked after the sheet is read back.
            form.Elements[2].Notes = "site visit";

            new FormService().Save(form, FormDir.GetFormDirectory(form.Id));
            var back = new FormService().Get(form.Id);

            Assert.True(File.Exists(Path.Combine(_home.Documents, "Forms", form.Id, "form.json")));
            Assert.Equal(form.Elements.Select(el => el.DayLong), back.Elements.Select(el => el.DayLong));
            Assert.Equal("site visit", back.Elements[2].Notes);
            Assert.Equal(8, back.Elements[2].Time);
            // Every element that comes back has a non-null list of child elements.
            Assert.All(back.Elements, el => Assert.NotNull(el.Elements));
            Assert.Equal("hourstracker", XSettingsUtils.Get(back.Settings, "file_name", ""));
        }

        [Fact]
        public void GetOfMissingOrBrokenFormIsNull()
        {
            var folder = FormDir.GetFormDirectory("broken");
            // Invalid JSON in an existing folder must give null, just as a folder that was never
            // created does.
            File.WriteAllText(Path.Combine(folder, "form.json"), "{ not json");

            Assert.Null(new FormService().Get("missing"));
            Assert.Null(new FormService().Get("broken"));
        }

        [Fact]
        public void IssuesGoFirstAfterTheIssueHeader()
        {
            var form = new FormModel();
            // An empty list inserts at 0; with the "Issues" header at index 1, the insert index is
            // 2, right after that header.
            Assert.Equal(0, FormExt.GetIssueInsertIndex(form.Elements));

            form.Elements.Add(new ElementModel { Type = "header", Text = "Week" });
            form.Elements.Add(new ElementModel { Type = "header", Text = "Issues" });
            form.Elements.Add(new ElementModel { Type = "day" });
            Assert.Equal(2, FormExt.GetIssueInsertIndex(form.Elements));

            // Each issue is inserted at that same index, so the newest comes first: "second" ends
            // up at index 2, ahead of "first".
            FormExt.AddIssue(form, new ElementModel { Type = "issue", Text = "first" });
            FormExt.AddIssue(form, new ElementModel { Type = "issue", Text = "second" });

            Assert.Equal(new[] { "second", "first" }, FormExt.GetIssues(form).Select(el => el.Text));
            Assert.Equal(2, form.Elements.IndexOf(FormExt.GetIssues(form)[0]));
        }

        [Fact]
        public void ProjectImageIsThePictureElementsFirstChild()
        {
            var form = new FormModel();
            Assert.Null(FormExt.GetProjectImage(form));

            var picture = new ElementModel { Type = "picture" };
            form.Elements.Add(picture);
            // A picture element with no children still gives null; only its first child's Value
            // counts as the image.
            Assert.Null(FormExt.GetProjectImage(form));

            picture.Elements.Add(new ElementModel { Value = "content/a.jpg" });
            picture.Elements.Add(new ElementModel { Value = "content/b.jpg" });
            Assert.Equal("content/a.jpg", FormExt.GetProjectImage(form));
        }
    }
}
