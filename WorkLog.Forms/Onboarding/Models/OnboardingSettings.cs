/*
 * Holds the user's onboarding choices, stored as JSON; new instances start with a Monday week
 * start, USD, and breaks and notifications on.
 */
namespace WorkLog.Forms.Onboarding.Models
{
    public class OnboardingSettings
    {
        public bool IsOnboardingCompleted { get; set; }
        public decimal HourlyRate { get; set; }
        public WeekStartDay WeekStartDay { get; set; } = WeekStartDay.Monday;
        public string Currency { get; set; } = "USD";
        public bool TrackBreaks { get; set; } = true;
        public bool EnableNotifications { get; set; } = true;
    }
}
