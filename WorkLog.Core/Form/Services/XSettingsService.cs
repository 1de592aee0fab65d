/*
 * Keeps the app's settings in settings.json, inside a Settings folder under Documents that the
 * constructor creates. Get always returns the built-in default list with stored values copied onto
 * the entries of the same name. Entries missing from the file therefore keep their defaults, and
 * stored entries with unknown names are dropped. A missing or unparsable file, or one holding JSON
 * null, yields plain defaults. Save(items) reads through Get, applies the given values by name and
 * writes the whole list back. Reset overwrites the file with the defaults.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using WorkLog.Core.Form.Settings;

namespace WorkLog.Core.Form.Services
{
    public class XSettingsService
    {
        private string _settingsFolder;
        /// <summary>
        /// Full path of settings.json, fixed when the service is constructed.
        /// </summary>
        private string _path;

        public XSettingsService()
        {
            var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "Settings");

            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }

            _settingsFolder = folder;
            _path = Path.Combine(_settingsFolder, "settings.json");
        }

        /// <summary>
        /// Builds a new model on every call, so Get can write stored values into it without
        /// altering later defaults. Checkbox values are stored as Boolean.TrueString, which
        /// XSettingsUtils.GetBool parses back.
        /// </summary>
        private XSettingsModel GetDefault()
        {
            return new XSettingsModel()
            {
                Elements =
                {
                    new XElementModel
                    {
                        Type = "section",
                        Name = "general",
                        Text = "General",
                        Value = ""
                    },
                    new XElementModel
                    {
                        Type = "image",
                        Name = "general_company_logo",
                        Text = "Company Logo",
                        Value = ""
                    },
                    new XElementModel
                    {
                        Type = "checkbox",
                        Name = "general_week_starts_on_monday",
                        Text = "Week Starts On Monday",
                        Value = Boolean.TrueString
                    },
                    new XElementModel
                    {
                        Type = "section",
                        Name = "terms",
                        Text = "Terminology",
                        Value = ""
                    },
                    new XElementModel
                    {
                        Type = "entry",
                        Name = "terms_title",
                        Text = "Title",
                        Value = "Hours Report"
                    },
                    new XElementModel
                    {
                        Type = "entry",
                        Name = "terms_currency",
                        Text = "Currency",
                        Value = ""
                    },
                    new XElementModel
                    {
                        Type = "section",
                        Name = "report",
                        Text = "Report",
                        Value = ""
                    },
                    new XElementModel
                    {
                        Type = "checkbox",
                        Name = "report_add_weekends",
                        Text = "Add Weekends",
                        Value = Boolean.TrueString
                    },
                    new XElementModel
                    {
                        Type = "checkbox",
                        Name = "report_add_hourly_rate",
                        Text = "Add Hourly Rate",
                         Value = Boolean.TrueString
                    },
                    new XElementModel
                    {
                        Type = "checkbox",
                        Name = "report_add_notes",
                        Text = "Add Notes",
                         Value = Boolean.TrueString
                    },
                    new XElementModel
                    {
                        Type = "checkbox",
                        Name = "report_add_page_numbers",
                        Text = "Page Numbers",
                         Value = Boolean.TrueString
                    },
                    new XElementModel
                    {
                        Type = "section",
                        Name = "file",
                        Text = "Exported File",
                        Value = ""
                    },
                    new XElementModel
                    {
                        Type = "entry",
                        Name = "file_name",
                        Text = "File Name",
                        Value = "hourstracker"
                    },
                }
            };
        }

        public XSettingsModel Get()
        {
            var defaultSetting = GetDefault();
            if (!File.Exists(_path))
            {
                return defaultSetting;
            }

            var jsonText = File.ReadAllText(_path);
            // The default stays in place only if deserialization throws; JSON null makes xsettings
            // null, which is handled below.
            var xsettings = defaultSetting;
            try
            {
                // Any parse exception is swallowed, and the defaults are used instead.
                xsettings = JsonConvert.DeserializeObject<XSettingsModel>(jsonText);
            }
            catch (Exception)
            {
            }

            if (xsettings == null)
            {
                return defaultSetting;
            }
            else
            {
                // Only Value is merged from the file, using the first stored entry with each name.
                // For example, a stored file_name of week replaces hourstracker.
                foreach (var item in defaultSetting.Elements)
                {
                    var xel = xsettings.Elements.FirstOrDefault(x => x.Name == item.Name);
                    if (xel != null)
                    {
                        item.Value = xel.Value;
                    }
                }
                return defaultSetting;
            }
        }

        /// <summary>
        /// After this, Get returns the defaults until the next Save.
        /// </summary>
        public void Reset()
        {
            var xsettings = GetDefault();
            Save(xsettings);
        }

        /// <summary>
        /// Overwrites settings.json with the full model.
        /// </summary>
        private void Save(XSettingsModel model)
        {
            var jsonText = JsonConvert.SerializeObject(model);
            File.WriteAllText(_path, jsonText);
        }

        /// <summary>
        /// Items whose Name matches no default entry are ignored. Entries the caller does not pass
        /// keep their currently stored values, because the model comes from Get.
        /// </summary>
        public void Save(List<XElementModel> items)
        {
            var model = Get();
            foreach (var item in items)
            {
                var xel = model.Elements.FirstOrDefault(el => el.Name == item.Name);
                if (xel != null)
                {
                    xel.Value = item.Value;
                    // Children are copied as well as Value, unlike the merge in Get.
                    xel.Children = item.Children;
                }
            }
            Save(model);
        }
    }
}
