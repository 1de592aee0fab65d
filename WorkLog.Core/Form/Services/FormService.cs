/*
 * Stores forms as form.json files in per-form folders and builds the default weekly timesheet
 * form. The constructor makes sure a Forms folder exists under Documents. Get reads a form from
 * the subfolder of Forms named by the id. Save writes to whatever folder the caller passes, so a
 * saved form is found by Get only when that folder is the Forms subfolder for its id. GetDefault
 * first copies the logo and signature files named in the settings into the form folder. It then
 * fills the element list with a week header, eight day rows and the time and pay fields.
 */
using iTextSharp.text;
using Newtonsoft.Json;
using SQLite;
using System;
using System.IO;
using System.Linq;
using WorkLog.Core.Form.Models;
using WorkLog.Core.Form.Settings;
using WorkLog.Core.Form.Tools;

namespace WorkLog.Core.Form.Services
{
    public class FormService
    {
        /// <summary>
        /// Root of the per-form folders; only Get reads from it.
        /// </summary>
        private string _formsDirectory;

        public FormService()
        {
            var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "Forms");

            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }

            _formsDirectory = folder;
        }

        /// <summary>
        /// Serializes the whole model, Settings included, and replaces any form.json already in
        /// formDirectory, creating the folder if it is missing.
        /// </summary>
        public void Save(FormModel formModel, string formDirectory)
        {
            var jsonText = JsonConvert.SerializeObject(formModel);

            if (!Directory.Exists(formDirectory))
            {
                Directory.CreateDirectory(formDirectory);
            }

            var path = Path.Combine(formDirectory, "form.json");
            if (File.Exists(path))
            {
                File.Delete(path);
            }

            File.WriteAllText(path, jsonText);
        }

        /// <summary>
        /// Every exception is caught, so a missing file, an unreadable file and bad JSON all return
        /// null; callers must check for null.
        /// </summary>
        public FormModel Get(string id)
        {
            var path = Path.Combine(Path.Combine(_formsDirectory, id), "form.json");
            try
            {
                var jsonCode = File.ReadAllText(path);
                return JsonConvert.DeserializeObject<FormModel>(jsonCode);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Gives each element a fresh GUID id; the optional fields default to empty strings rather
        /// than null.
        /// </summary>
        private void AddElement(FormModel form, string type, string text, string name= "", string placeholder = "", string elementValue = "")
        {
            form.Elements.Add(new ElementModel
            {
                Id = Guid.NewGuid().ToString(),
                Type = type,
                Text = text,
                Name = name,
                Placeholder = placeholder,
                Value = elementValue
            });
        }

        /// <summary>
        /// Unlike AddElement, this leaves Placeholder and Value unset on the new element.
        /// </summary>
        private void NewElement(FormModel form, string type, string name, string text)
        {
            form.Elements.Add(new ElementModel
            {
                Id = Guid.NewGuid().ToString(),
                Type = type,
                Text = text,
                Name = name
            });
        }

        /// <summary>
        /// Appends a header element with only its name and text set, under a fresh GUID id.
        /// </summary>
        private void AddHeader(FormModel form, string name, string text)
        {
            form.Elements.Add(new ElementModel
            {
                Id = Guid.NewGuid().ToString(),
                Type = "header",
                Name = name,
                Text = text
            });
        }

        /// <summary>
        /// Copies the file named by a settings entry from Documents into the form folder. Nothing
        /// happens when the entry is missing or empty, when the source does not exist, or when a
        /// copy is already there, so an earlier copy is never overwritten.
        /// </summary>
        private void CopyContent(string formDirectory, XSettingsModel settings, string elementName)
        {
            var content = "";
            var xel = settings.Elements.FirstOrDefault(el => el.Name == elementName);
            if (xel != null)
            {
                content = xel.Value;
            }
            if (!string.IsNullOrEmpty(content))
            {
                var srcPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), content);

                FormDir.GetContentDirectory(formDirectory);
                // The setting value is a path relative to Documents and is reused as the same
                // relative path under the form folder, whose subfolders are made as needed.
                var destPath = Path.Combine(formDirectory, content);
                if (File.Exists(srcPath) && !File.Exists(destPath))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(destPath));
                    File.Copy(srcPath, destPath);
                }
            }
        }

        /// <summary>
        /// Returns the matching entry's Value, or an empty string when no entry has that name.
        /// </summary>
        private string GetDefaultValue(XSettingsModel settings, string elementName)
        {
            var value = "";
            var xel = settings.Elements.FirstOrDefault(el => el.Name == elementName);
            if (xel != null)
            {
                value = xel.Value;
            }
            return value;
        }

        /// <summary>
        /// firstDay is used as the Sunday of the first day row. The day labels Sun to Sun are fixed
        /// text and are not derived from firstDay's actual weekday.
        /// </summary>
        public FormModel GetDefault(string formDirectory, XSettingsModel settings, DateTime firstDay)
        {
            // Both copies run on every call; files copied earlier are left as they are.
            CopyContent(formDirectory, settings, "general_company_logo");
            CopyContent(formDirectory, settings, "default_auditor_signature");

            var form = new FormModel()
            {
                Settings = settings,

                Id = Guid.NewGuid().ToString(),
                Text = "Form",
            };

            // The week's seven days as the week selector titles them: from the Monday after
            // firstDay, or from firstDay when weeks start on Sunday.
            var weekStart = XSettingsUtils.GetBool(settings, "general_week_starts_on_monday", true) ? firstDay.AddDays(1) : firstDay;
            // If firstDay is a Sunday and the Monday setting is on, the header spans firstDay+1 to
            // firstDay+7, which are the Monday row and the second Sunday row.
            AddElement(form, "header", $"{weekStart:MMM dd, yyy} - {weekStart.AddDays(6):MMM dd, yyy}", "week_name", "", "");
            // Weekend rows start and end at 9:00, so their Time is 0 hours; weekday rows run from
            // 9:00 to 17:00, giving 8 hours.
            AddDay(form, "Sun", firstDay.ToString("ddd, MMM dd"), new TimeSpan(9, 0, 0), new TimeSpan(9, 0, 0));
            AddDay(form, "Mon", firstDay.AddDays(1).ToString("ddd, MMM dd"), new TimeSpan(9, 0, 0), new TimeSpan(17, 0, 0));
            AddDay(form, "Tue", firstDay.AddDays(2).ToString("ddd, MMM dd"), new TimeSpan(9, 0, 0), new TimeSpan(17, 0, 0));
            AddDay(form, "Wed", firstDay.AddDays(3).ToString("ddd, MMM dd"), new TimeSpan(9, 0, 0), new TimeSpan(17, 0, 0));
            AddDay(form, "Thu", firstDay.AddDays(4).ToString("ddd, MMM dd"), new TimeSpan(9, 0, 0), new TimeSpan(17, 0, 0));
            AddDay(form, "Fri", firstDay.AddDays(5).ToString("ddd, MMM dd"), new TimeSpan(9, 0, 0), new TimeSpan(17, 0, 0));
            AddDay(form, "Sat", firstDay.AddDays(6).ToString("ddd, MMM dd"), new TimeSpan(9, 0, 0), new TimeSpan(9, 0, 0));
            // A second Sunday, seven days after the first, means seven consecutive rows are
            // available whether the week starts on Sunday or on Monday.
            AddDay(form, "Sun", firstDay.AddDays(7).ToString("ddd, MMM dd"), new TimeSpan(9, 0, 0), new TimeSpan(9, 0, 0));
            AddElement(form, "total_time", "Total Time", "total_time", "", "");
            // The hourly rate starts as the string 30, while total_time and total_pay start empty.
            AddElement(form, "rate_hourly", "Hourly Rate", "rate_hourly", "", "30");
            AddElement(form, "total_pay", "Total Pay", "total_pay", "", "");

            return form;
        }

        /// <summary>
        /// Time is the span in hours as a double, so 9:00 to 17:30 gives 8.5, and an end before the
        /// start gives a negative value.
        /// </summary>
        private void AddDay(FormModel form, string day, string dayLong, TimeSpan start, TimeSpan end)
        {
            form.Elements.Add(new ElementModel
            {
                Id = Guid.NewGuid().ToString(),
                Type = "day",
                Day = day,
                DayLong = dayLong,
                Start = start,
                End = end,
                Time = (end - start).TotalHours
            });
        }
    }
}
