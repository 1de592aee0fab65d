/*
 * Carries the file name and full path of a written report.
 */
namespace WorkLog.Core.Report.Models
{
    public class ReportModel
    {
        public string FileName { get; set; }
        public string FilePath { get; set; }
    }
}
