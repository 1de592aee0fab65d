/*
 * One onboarding page's text and image, plus a StepType that decides whether the week-start choice
 * is shown.
 */
namespace WorkLog.Forms.Onboarding.Models
{
    public class OnboardingStep
    {
        public string Title { get; set; }
        public string Description { get; set; }
        public string ImageSource { get; set; }
        public OnboardingStepType StepType { get; set; }
    }
}
