/*
 * Checks XSettingsService, which keeps report settings in Documents/Settings/settings.json, and
 * the XSettingsUtils getters and setter. The defaults define a fixed list of 13 named elements. A
 * stored file only supplies values for names in that list, and unknown names are dropped both when
 * reading and when saving. Values are read back through a new service instance so that they must
 * come from the file. A file that cannot be parsed yields the defaults.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using WorkLog.Core.Form.Services;
using WorkLog.Core.Form.Settings;
using Xunit;

namespace WorkLog.Tests.Core
{
    public class XSettingsTests : IDisposable
    {
        private readonly TestHome _home = new TestHome();

        public void Dispose()
        {
            _home.Dispose();
        }

        private string SettingsFile => Path.Combine(_home.Documents, "Settings", "settings.json");

        [Fact]
        public void DefaultsWithoutAFile()
        {
            var settings = new XSettingsService().Get();

            // The order is checked as well: each section name (general, terms, report, file) comes
            // before its own settings.
            Assert.Equal(new[] { "general", "general_company_logo", "general_week_starts_on_monday", "terms", "terms_title", "terms_currency",
                "report", "report_add_weekends", "report_add_hourly_rate", "report_add_notes", "report_add_page_numbers", "file", "file_name" },
                settings.Elements.Select(el => el.Name));
            Assert.Equal("True", XSettingsUtils.Get(settings, "general_week_starts_on_monday", ""));
            Assert.Equal("Hours Report", XSettingsUtils.Get(settings, "terms_title", ""));
            Assert.Equal("hourstracker", XSettingsUtils.Get(settings, "file_name", ""));
            // The currency is stored empty by default.
            Assert.Equal("", settings.Elements.Single(el => el.Name == "terms_currency").Value);
        }

        [Fact]
        public void SaveMergesByNameAndIgnoresUnknownNames()
        {
            var service = new XSettingsService();
            // Saves merge by name, so the second save keeps file_name from the first. "bogus" is
            // neither returned nor written to the file.
            service.Save(new List<XElementModel> { new XElementModel { Name = "file_name", Value = "week" }, new XElementModel { Name = "bogus", Value = "x" } });
            service.Save(new List<XElementModel> { new XElementModel { Name = "terms_currency", Value = "EUR" } });

            var settings = new XSettingsService().Get();
            Assert.Equal("week", XSettingsUtils.Get(settings, "file_name", ""));
            Assert.Equal("EUR", XSettingsUtils.Get(settings, "terms_currency", ""));
            Assert.Equal("Hours Report", XSettingsUtils.Get(settings, "terms_title", ""));
            Assert.Equal(13, settings.Elements.Count);
            Assert.DoesNotContain("bogus", File.ReadAllText(SettingsFile));
        }

        [Fact]
        public void StoredFileOnlySuppliesValuesOfKnownNames()
        {
            var service = new XSettingsService();
            // Type "x" in the file is ignored. Type and label come from the defaults, and only
            // Value is taken. The unknown name "old" is dropped.
            File.WriteAllText(SettingsFile, "{\"Elements\":[{\"Name\":\"terms_title\",\"Value\":\"Timesheet\",\"Type\":\"x\"},{\"Name\":\"old\",\"Value\":\"1\"}]}");

            var settings = service.Get();

            var title = settings.Elements.Single(el => el.Name == "terms_title");
            Assert.Equal(("Timesheet", "entry", "Title"), (title.Value, title.Type, title.Text));
            Assert.Equal("hourstracker", XSettingsUtils.Get(settings, "file_name", ""));
            Assert.DoesNotContain(settings.Elements, el => el.Name == "old");
            Assert.Equal(13, settings.Elements.Count);

            // JSON that cannot be parsed falls back to the defaults instead of throwing.
            File.WriteAllText(SettingsFile, "{ broken");
            Assert.Equal("Hours Report", XSettingsUtils.Get(service.Get(), "terms_title", ""));
        }

        [Fact]
        public void ResetWritesTheDefaults()
        {
            var service = new XSettingsService();
            service.Save(new List<XElementModel> { new XElementModel { Name = "terms_title", Value = "Timesheet" } });

            // Reset writes the defaults to the file, as the check on the file text below shows,
            // not only to the model in memory.
            service.Reset();

            Assert.Equal("Hours Report", XSettingsUtils.Get(service.Get(), "terms_title", ""));
            Assert.Contains("Hours Report", File.ReadAllText(SettingsFile));
        }

        [Fact]
        public void UtilsFallBackToTheDefaultAndSetOnlyKnownNames()
        {
            var model = new XSettingsModel();
            // "a" has an empty value and "b" a mixed-case false, to test the fallback and the case
            // handling.
            model.Elements.Add(new XElementModel { Name = "a", Value = "" });
            model.Elements.Add(new XElementModel { Name = "b", Value = "fALSE" });

            Assert.Equal("d", XSettingsUtils.Get(null, "a", "d"));
            // An empty value counts as missing, so the default "d" is returned, just as for a null
            // model or an absent name.
            Assert.Equal("d", XSettingsUtils.Get(model, "a", "d"));
            Assert.Equal("d", XSettingsUtils.Get(model, "missing", "d"));
            // GetBool reads "fALSE" as false regardless of case. The empty "a" yields the default
            // true.
            Assert.False(XSettingsUtils.GetBool(model, "b", true));
            Assert.True(XSettingsUtils.GetBool(model, "a", true));

            XSettingsUtils.Set(model, "a", "yes");
            // Set on an absent name adds nothing, so the count stays at 2.
            XSettingsUtils.Set(model, "missing", "x");

            Assert.Equal("yes", XSettingsUtils.Get(model, "a", "d"));
            Assert.Equal(2, model.Elements.Count);
            // "yes" is neither true nor false, so GetBool throws FormatException instead of
            // returning the default.
            Assert.Throws<FormatException>(() => XSettingsUtils.GetBool(model, "a", false));
        }
    }
}
