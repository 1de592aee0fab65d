/*
 * Builds an export file name from a form's file_name setting, or hourstracker when unset, plus the
 * given extension.
 */
using System.IO;

using WorkLog.Core.Form.Models;
using WorkLog.Core.Form.Settings;

namespace WorkLog.Core.Common
{
    public class FileNameUtils
    {
        public static string GetFileName(FormModel formModel, string extension)
        {
            var settings = formModel.Settings;

            // Path.GetFileName keeps only the last path part, so a setting like a/b yields b plus
            // the extension.
            return Path.GetFileName(XSettingsUtils.Get(settings, "file_name", "hourstracker") + extension);
        }
    }
}
