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
                sb.AppendLine("Week," + Field(weekElement.Text) + ",");
            }

            sb.AppendLine("Day,Time,Hours");

            var elements = FormExt.GetDays(formModel).Where(el => !el.Hide);

            foreach (var element in elements)
            {
                // A field with a comma, such as hours in a culture with a decimal comma, is quoted.
                sb.AppendLine($"{Field(element.Day)},{element.Start} - {element.End},{Field((element.NoWork ? 0 : element.Time).ToString())}");
            }

            return Encoding.UTF8.GetBytes(sb.ToString());
        }

        /// <summary>
        /// Quotes a field that holds a comma, a quote or a line break, doubling its quotes.
        /// </summary>
        private static string Field(string value)
        {
            return string.IsNullOrEmpty(value) || value.IndexOfAny(new[] { ',', '"', '\r', '\n' }) < 0 ? value : "\"" + value.Replace("\"", "\"\"") + "\"";
        }
    }
}
