/*
 * Declares an empty PDF report class with no members.
 */
namespace WorkLog.Core.Report.Pdf
{
    public class PDFReportUtility
    {
    }
}
