/*
 * Checks the PDF report from PdfReport.ExportToPdf by reading its text back and counting its
 * images with PdfText. Each test starts from the default settings and a sheet from
 * FormServiceTests.NewSheet. It changes one setting or writes one file, exports, and then looks
 * for text that must appear and text that must not. xUnit builds a new instance for every test, so
 * each test gets its own home, settings and sheet, and Dispose releases the home afterwards.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using WorkLog.Core.Form.Models;
using WorkLog.Core.Form.Services;
using WorkLog.Core.Form.Settings;
using WorkLog.Core.Form.Tools;
using WorkLog.Core.Report.Pdf;
using Xunit;

namespace WorkLog.Tests.Core
{
    public class PdfReportTests : IDisposable
    {
        /// <summary>
        /// The logo test writes its file under this home's Documents folder. Dispose hands the home
        /// back after each test.
        /// </summary>
        private readonly TestHome _home = new TestHome();
        private readonly XSettingsModel _settings;
        private readonly FormModel _form;

        /// <summary>A 1x1 PNG, for a logo or a photo.</summary>
        private const string Png = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNk+M9QDwADhgGAWjR9awAAAABJRU5ErkJggg==";

        public PdfReportTests()
        {
            // This is set before the sheet is built, because expected strings such as "Jan 06,
            // 2025" and "09:00 AM - 05:00 PM" assume invariant date and time formatting.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            _settings = new XSettingsService().Get();
            _form = FormServiceTests.NewSheet(_settings);
        }

        public void Dispose()
        {
            _home.Dispose();
        }

        /// <summary>
        /// The report is exported again on every read, so it reflects any setting changed earlier
        /// in the same test.
        /// </summary>
        private string Text => PdfText.Read(PdfReport.ExportToPdf(_settings, _form, null));

        /// <summary>
        /// Each row gives a setting name, the value to store, a string the report must contain and
        /// a string it must not (null skips that check). For example, with report_add_weekends set
        /// to False, "Fri, Jan 10" stays and "Sat, Jan 11" goes. With the week starting on Monday,
        /// the Sunday shown is Jan 12, not Jan 05.
        /// </summary>
        [Theory]
        [InlineData("report_add_notes", "False", "Mon, Jan 06", "Notes")]
        [InlineData("general_week_starts_on_monday", "True", "Sun, Jan 12", "Sun, Jan 05")]
        [InlineData("general_week_starts_on_monday", "False", "Sun, Jan 05", "Sun, Jan 12")]
        [InlineData("report_add_weekends", "False", "Fri, Jan 10", "Sat, Jan 11")]
        [InlineData("report_add_hourly_rate", "True", "$30  per hour", null)]
        [InlineData("report_add_hourly_rate", "False", "Total Pay", "Hourly Rate")]
        [InlineData("terms_currency", "EUR", "30 EUR per hour", "$")]
        [InlineData("report_add_page_numbers", "False", "Hours Report", "Page 1")]
        [InlineData("terms_title", "Timesheet", "Timesheet", "Hours Report")]
        public void ReportFollowsTheSetting(string name, string value, string shown, string notShown)
        {
            XSettingsUtils.Set(_settings, name, value);

            var text = Text;

            Assert.Contains(shown, text);
            // The hourly-rate row only checks presence, so it passes null here.
            if (notShown != null)
            {
                Assert.DoesNotContain(notShown, text);
            }
        }

        [Fact]
        public void RowsShowTimesHoursNotesAndPageNumbers()
        {
            // With weekends hidden, five weekday rows remain. Element 2 is then marked no-work
            // with a note.
            XSettingsUtils.Set(_settings, "report_add_weekends", "False");
            _form.Elements[2].NoWork = true;
            _form.Elements[2].Notes = "sick";

            // Lines are compared whole, so a pattern such as "8 h" cannot match part of a longer
            // line.
            var lines = Text.Split('\n');

            // Four of the five weekdays keep the default 09:00-17:00 span and 8 h. The no-work day
            // shows 0 h and the note "sick".
            Assert.Equal(4, lines.Count(l => l == "09:00 AM - 05:00 PM"));
            Assert.Equal(4, lines.Count(l => l == "8 h"));
            Assert.Equal(1, lines.Count(l => l == "0 h"));
            Assert.Contains("sick", lines);
            Assert.Contains("Jan 06, 2025 - Jan 12, 2025", lines);
            Assert.Contains("Notes", lines);
            Assert.Contains("Page 1", lines);
        }

        [Fact]
        public void LogoFromTheSettingsFolderIsDrawnWhenItExists()
        {
            // The logo path is relative to Documents/Settings. While that file does not exist, the
            // export draws no image instead of failing.
            XSettingsUtils.Set(_settings, "general_company_logo", "content/logo.png");
            Assert.Equal(0, PdfText.ImageCount(PdfReport.ExportToPdf(_settings, _form, null)));

            // Once the PNG exists at Documents/Settings/content/logo.png, the same setting draws
            // exactly one image.
            Directory.CreateDirectory(Path.Combine(_home.Documents, "Settings", "content"));
            File.WriteAllBytes(Path.Combine(_home.Documents, "Settings", "content", "logo.png"), Convert.FromBase64String(Png));

            Assert.Equal(1, PdfText.ImageCount(PdfReport.ExportToPdf(_settings, _form, null)));
        }

        /// <summary>
        /// The first row adds three photos. The second adds one photo and one element with a null
        /// value. Each non-null photo is expected to add two images, so the rows expect 6 and 2.
        /// </summary>
        [Theory]
        [InlineData("content/p.png", "content/p.png", "content/p.png")]
        [InlineData("content/p.png", null)]
        public void InlinePhotosFillWholeRowsSoTheRowsAfterThemKeepTheirColumns(params string[] photos)
        {
            // The photo is written into the sheet's content folder, and that folder is passed to
            // the export below.
            var folder = FormDir.GetFormDirectory(_form.Id);
            File.WriteAllBytes(Path.Combine(FormDir.GetContentDirectory(folder), "p.png"), Convert.FromBase64String(Png));
            _form.Elements[2].Elements.AddRange(photos.Select(p => new ElementModel { Value = p }));
            // A total of "240.00" found as a whole line shows that the rows after the photos still
            // render.
            _form.Elements.Single(el => el.Type == "total_pay").Value = "240.00";

            var pdf = PdfReport.ExportToPdf(_settings, _form, folder);

            Assert.Contains("240.00", PdfText.Read(pdf).Split('\n'));
            Assert.Equal(2 * photos.Count(p => p != null), PdfText.ImageCount(pdf));
        }

        [Fact]
        public void FontIsLoadedFromBesideTheProgram()
        {
            // The test copies the system DejaVu font beside the test binary, so that font must
            // exist at this path on the machine that runs the tests.
            var path = Path.Combine(AppContext.BaseDirectory, "DejaVuSans.ttf");
            File.Copy("/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf", path, true);
            try
            {
                Assert.Equal("DejaVuSans", PdfReport.LoadFontFromResources("DejaVuSans.ttf").PostscriptFontName);
            }
            finally
            {
                // The file is deleted in finally, so the last assertion runs with the font absent
                // even if loading failed.
                File.Delete(path);
            }

            // With no file beside the program, loading throws FileNotFoundException.
            Assert.Throws<FileNotFoundException>(() => PdfReport.LoadFontFromResources("DejaVuSans.ttf"));
        }
    }
}
