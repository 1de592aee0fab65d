/*
 * Plain data holder pairing a week number with its year.
 */
namespace WorkLog.Forms.WeekSelector.Models
{
    public class SelectedWeek
    {
        public int WeekNumber { get; set;}
        public int YearNumber { get; set;}
    }
}
