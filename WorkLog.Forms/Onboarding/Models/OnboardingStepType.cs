/*
 * Lists the onboarding step kinds and the two week-start days, Monday (0) and Sunday (1).
 */
namespace WorkLog.Forms.Onboarding.Models
{
    public enum OnboardingStepType
    {
        Welcome,
        Instructions,
        WeekStartConfiguration
    }

    public enum WeekStartDay
    {
        Monday,
        Sunday
    }
}
