using System.IO;

using WorkLog.Core.Form.Models;
using WorkLog.Core.Form.Settings;

namespace WorkLog.Core.Common
{
    public class FileNameUtils
    {
        /// <summary>
        /// Uses the file_name setting plus the extension. Path.GetFileName drops any directory part
        /// a user typed, for example "a/b" with ".pdf" gives "b.pdf".
        /// </summary>
        public static string GetFileName(FormModel formModel, string extention)
        {
            var settings = formModel.Settings;
            var issuesString = "";
            var siteNo = "";

            return Path.GetFileName(XSettingsUtils.Get(settings, "file_name", "hourstracker") + issuesString + siteNo + extention);
        }
    }
}
