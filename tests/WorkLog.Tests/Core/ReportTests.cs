/*
 * Tests ReportService preview and export, and the CSV and file-name helpers, on a sheet that
 * carries its own settings. Preview writes preview.pdf directly under Documents. Export writes
 * into Documents/Share, clears older files there, and names the file from the file_name setting
 * plus the type's extension. The invariant culture set in the constructor fixes the date and time
 * text that the CSV lines are compared with.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using WorkLog.Core.Common;
using WorkLog.Core.Form.Models;
using WorkLog.Core.Form.Settings;
using WorkLog.Core.Form.Tools;
using WorkLog.Core.Report.Csv;
using WorkLog.Core.Report.Services;
using Xunit;

namespace WorkLog.Tests.Core
{
    public class ReportTests : IDisposable
    {
        private readonly TestHome _home = new TestHome();
        private readonly FormModel _form;

        public ReportTests()
        {
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            _form = FormServiceTests.NewSheet();
        }

        public void Dispose()
        {
            _home.Dispose();
        }

        private string Share => Path.Combine(_home.Documents, "Share");

        [Fact]
        public void PreviewWritesPreviewPdfInDocuments()
        {
            // Preview uses the sheet's own settings and its form folder.
            var report = new ReportService().Preview(_form.Settings, _form, FormDir.GetFormDirectory(_form.Id));

            Assert.Equal(Path.Combine(_home.Documents, "preview.pdf"), report.FilePath);
            Assert.Equal("preview.pdf", report.FileName);
            Assert.Contains("Hours Report", PdfText.Read(File.ReadAllBytes(report.FilePath)));
        }

        [Fact]
        public void ExportWritesOnlyTheLatestFileUnderShareWithTheFileName()
        {
            XSettingsUtils.Set(_form.Settings, "file_name", "week");
            Directory.CreateDirectory(Share);
            // This stale file must be gone after the export.
            File.WriteAllText(Path.Combine(Share, "old.pdf"), "old");
            var service = new ReportService();

            var pdf = service.Export(_form.Settings, _form, "pdf", null);
            Assert.Equal(("week.pdf", Path.Combine(Share, "week.pdf")), (pdf.FileName, pdf.FilePath));
            Assert.Contains("Mon, Jan 06", PdfText.Read(File.ReadAllBytes(pdf.FilePath)));
            // Share holds only the newest file. The CSV export below removes week.pdf in the same
            // way.
            Assert.Equal(new[] { pdf.FilePath }, Directory.GetFiles(Share));

            var csv = service.Export(_form.Settings, _form, "csv", null);
            Assert.Equal(("week.csv", Path.Combine(Share, "week.csv")), (csv.FileName, csv.FilePath));
            Assert.StartsWith("Week,", File.ReadAllText(csv.FilePath));
            Assert.Equal(new[] { csv.FilePath }, Directory.GetFiles(Share));
        }

        [Theory]
        [InlineData(null)]
        [InlineData("")]
        [InlineData("docx")]
        public void ExportOfAnEmptyOrUnknownTypeIsNull(string type)
        {
            // Null, empty and unsupported types all return no model instead of throwing.
            Assert.Null(new ReportService().Export(_form.Settings, _form, type, null));
        }

        [Fact]
        public void ExportOfImagesGivesAModelWithoutFile()
        {
            // "images" returns a model with no name or path and writes no file. Share must still
            // exist, because Directory.GetFiles throws on a missing folder.
            var report = new ReportService().Export(_form.Settings, _form, "images", null);

            Assert.Null(report.FileName);
            Assert.Null(report.FilePath);
            Assert.Empty(Directory.GetFiles(Share));
        }

        [Fact]
        public void CsvHasTheWeekLineAndOneRowPerDay()
        {
            // Element 1 is hidden and element 5 is set to no-work before the CSV is built.
            _form.Elements[1].Hide = true;
            _form.Elements[5].NoWork = true;

            // The split is on Environment.NewLine, so the final newline leaves an empty tenth
            // entry. The ten entries are the week line, the header, seven days from Mon to Sun,
            // and the empty one.
            var lines = Encoding.UTF8.GetString(CsvReport.Export(_form, null)).Split(Environment.NewLine);

            Assert.Equal(10, lines.Length);
            // The week range is quoted because it contains a comma. The trailing comma gives the
            // empty third field that matches the three-column header.
            Assert.Equal("Week,\"Jan 06, 2025 - Jan 12, 2025\",", lines[0]);
            Assert.Equal("Day,Time,Hours", lines[1]);
            Assert.Equal("Mon,09:00:00 - 17:00:00,8", lines[2]);
            Assert.Equal("Thu,09:00:00 - 17:00:00,0", lines[5]);
            // A day with no hours has equal start and end times and 0 hours.
            Assert.Equal("Sun,09:00:00 - 09:00:00,0", lines[8]);
            Assert.Equal("", lines[9]);
        }

        [Fact]
        public void FileNameComesFromTheSettingWithoutFolders()
        {
            // A new FormModel without settings falls back to hourstracker, and so does an empty
            // file_name. A name with folders keeps only its last part, so reports/june becomes
            // june.pdf.
            Assert.Equal("hourstracker.pdf", FileNameUtils.GetFileName(new FormModel(), ".pdf"));

            XSettingsUtils.Set(_form.Settings, "file_name", "");
            Assert.Equal("hourstracker.csv", FileNameUtils.GetFileName(_form, ".csv"));

            XSettingsUtils.Set(_form.Settings, "file_name", "reports/june");
            Assert.Equal("june.pdf", FileNameUtils.GetFileName(_form, ".pdf"));
        }
    }
}
