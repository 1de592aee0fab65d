using System;

namespace WorkLog.Forms.Common
{
    /// <summary>
    /// Weeks start on Sunday; week 1 of a year is the week holding January 1. Week numbers below 1
    /// or past the year's last week count on into the years around it.
    /// </summary>
    public class DateTimeUtils
    {
        public static DateTime GetFirstDayOfWeek(int year, int week)
        {
            var jan1 = new DateTime(year, 1, 1);
            return jan1.AddDays(-(int)jan1.DayOfWeek + (week - 1) * 7);
        }

        public static int GetCurrentWeekNumber()
        {
            var today = DateTime.Today;
            return (today - GetFirstDayOfWeek(today.Year, 1)).Days / 7 + 1;
        }
    }
}
