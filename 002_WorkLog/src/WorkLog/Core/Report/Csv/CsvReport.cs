using System.Linq;
using System.Text;
using WorkLog.Core.Form.Models;
using WorkLog.Core.Form.Tools;

namespace WorkLog.Core.Report.Csv
{
    /// <summary>
    /// Writes a week line when present, then one "Day,Time,Hours" row per day that is not hidden
    /// (0 hours for a day marked NoWork) in UTF-8.
    /// </summary>
    public class CsvReport
    {
        public static byte[] Export(FormModel formModel, string formDirectory)
        {
            var sb = new StringBuilder();

            var weekElement = formModel.Elements.FirstOrDefault(el => el.Name == "week_name");

            if (weekElement != null)
            {
                sb.AppendLine("Week," + weekElement.Text + ",");
            }

            sb.AppendLine("Day,Time,Hours");

            var elements = FormExt.GetDays(formModel).Where(el => !el.Hide);

            foreach (var element in elements)
            {
                // Fields are not quoted, so a comma in any value moves the remaining columns.
                sb.AppendLine($"{element.Day},{element.Start} - {element.End},{(element.NoWork ? 0 : element.Time)}");
            }

            return Encoding.UTF8.GetBytes(sb.ToString());
        }
    }
}
