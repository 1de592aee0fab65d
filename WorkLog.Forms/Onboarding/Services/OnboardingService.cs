/*
 * Reads and writes onboarding settings as one JSON string in SecureStorage under a single key, and
 * supplies the fixed list of onboarding pages. Reads never throw: a missing, empty or unreadable
 * value yields a new settings object with its defaults. Writes drop any failure silently.
 * Completing onboarding is a read-modify-write of that same stored object.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Newtonsoft.Json;
using WorkLog.Forms.Onboarding.Models;

namespace WorkLog.Forms.Onboarding.Services
{
    public class OnboardingService
    {
        private const string ONBOARDING_SETTINGS_KEY = "onboarding_settings";

        public async Task<OnboardingSettings> GetOnboardingSettingsAsync()
        {
            try
            {
                var json = await SecureStorage.GetAsync(ONBOARDING_SETTINGS_KEY);
                if (string.IsNullOrEmpty(json))
                {
                    return new OnboardingSettings();
                }
                // Properties absent from the JSON keep their class defaults, because the
                // deserializer fills a newly constructed instance.
                return JsonConvert.DeserializeObject<OnboardingSettings>(json);
            }
            catch
            {
                return new OnboardingSettings();
            }
        }

        public async Task SaveOnboardingSettingsAsync(OnboardingSettings settings)
        {
            try
            {
                var json = JsonConvert.SerializeObject(settings);
                // If this throws, the catch below discards the error, so a later read returns the
                // previously stored or default settings.
                await SecureStorage.SetAsync(ONBOARDING_SETTINGS_KEY, json);
            }
            catch
            {
            }
        }

        public async Task<bool> IsOnboardingCompletedAsync()
        {
            var settings = await GetOnboardingSettingsAsync();
            return settings.IsOnboardingCompleted;
        }

        public async Task CompleteOnboardingAsync()
        {
            // Reloads from storage instead of taking settings from the caller, so only the
            // completion flag changes on top of what was last saved.
            var settings = await GetOnboardingSettingsAsync();
            settings.IsOnboardingCompleted = true;
            await SaveOnboardingSettingsAsync(settings);
        }

        /// <summary>
        /// Builds a new list on each call. This order is the order the pages are shown, and the
        /// view model treats the last entry as the final step.
        /// </summary>
        public List<OnboardingStep> GetOnboardingSteps()
        {
            return new List<OnboardingStep>
            {
                new OnboardingStep
                {
                    Title = "Welcome to Hours Tracker",
                    Description = "Track your work hours efficiently and generate professional timesheets with ease.",
                    ImageSource = "welcome_icon.png",
                    StepType = OnboardingStepType.Welcome
                },
                new OnboardingStep
                {
                    Title = "How It Works",
                    Description = "Navigate between weeks to manage your timesheet. Add work hours, project details, and hourly rates, then export professional PDF timesheets.",
                    ImageSource = "instructions_icon.png",
                    StepType = OnboardingStepType.Instructions
                },
                new OnboardingStep
                {
                    Title = "Week Configuration",
                    Description = "Choose when your work week starts - Monday or Sunday. This affects how your weekly reports are organized.",
                    ImageSource = "calendar_icon.png",
                    StepType = OnboardingStepType.WeekStartConfiguration
                }
            };
        }
    }
}
