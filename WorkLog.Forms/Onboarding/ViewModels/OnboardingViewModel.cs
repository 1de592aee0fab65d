/*
 * Drives the onboarding pages. Continue advances CurrentStepIndex through the service's steps. On
 * the last step it saves the settings, marks onboarding complete, copies the week-start choice
 * into the app's general settings and replaces the main page. Settings load asynchronously after
 * construction, so until they arrive WeekStartDay reads as Monday and setting it does nothing.
 * StartsOnMonday and StartsOnSunday are radio-style views of WeekStartDay, and setting either one
 * to false changes nothing.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using WorkLog.Forms.Onboarding.Models;
using WorkLog.Forms.Onboarding.Services;
using WorkLog.Core.Form.Services;
using WorkLog.Core.Form.Settings;

namespace WorkLog.Forms.Onboarding.ViewModels
{
    public class OnboardingViewModel : App.Forms.BaseViewModel
    {
        private readonly OnboardingService _onboardingService;
        private OnboardingSettings _settings;
        private int _currentStepIndex;

        public OnboardingViewModel()
        {
            _onboardingService = DependencyService.Get<OnboardingService>();
            
            OnboardingSteps = new ObservableCollection<OnboardingStep>(_onboardingService.GetOnboardingSteps());
            
            ContinueCommand = new Command(async () => await OnContinue());
            
            LoadSettings();
        }

        /// <summary>
        /// async void lets the constructor start the load without waiting. The notifications below
        /// refresh the bindings once _settings has arrived.
        /// </summary>
        private async void LoadSettings()
        {
            _settings = await _onboardingService.GetOnboardingSettingsAsync();
            OnPropertyChanged(nameof(WeekStartDay));
            OnPropertyChanged(nameof(StartsOnMonday));
            OnPropertyChanged(nameof(StartsOnSunday));
        }

        public ObservableCollection<OnboardingStep> OnboardingSteps { get; set; }
        
        public int CurrentStepIndex
        {
            get => _currentStepIndex;
            set
            {
                // The computed properties that depend on the index have no fields of their own, so
                // their change notifications are raised here by hand.
                SetProperty(ref _currentStepIndex, value);
                OnPropertyChanged(nameof(CurrentStep));
                OnPropertyChanged(nameof(IsLastStep));
                OnPropertyChanged(nameof(ShowWeekConfiguration));
            }
        }

        /// <summary>
        /// Indexes the list without a bounds check; OnContinue only ever moves the index to a valid
        /// position.
        /// </summary>
        public OnboardingStep CurrentStep => OnboardingSteps[CurrentStepIndex];
        
        public bool IsLastStep => CurrentStepIndex == OnboardingSteps.Count - 1;
        
        public bool ShowWeekConfiguration => CurrentStep.StepType == OnboardingStepType.WeekStartConfiguration;

        public WeekStartDay WeekStartDay 
        { 
            get => _settings?.WeekStartDay ?? WeekStartDay.Monday;
            set
            {
                if (_settings != null)
                {
                    _settings.WeekStartDay = value;
                    OnPropertyChanged(nameof(WeekStartDay));
                    OnPropertyChanged(nameof(StartsOnMonday));
                    OnPropertyChanged(nameof(StartsOnSunday));
                }
            }
        }

        public bool StartsOnMonday
        {
            get => WeekStartDay == WeekStartDay.Monday;
            set
            {
                if (value) WeekStartDay = WeekStartDay.Monday;
            }
        }

        public bool StartsOnSunday
        {
            get => WeekStartDay == WeekStartDay.Sunday;
            set
            {
                if (value) WeekStartDay = WeekStartDay.Sunday;
            }
        }

        public System.Windows.Input.ICommand ContinueCommand { get; }

        private async Task OnContinue()
        {
            // With three steps, taps at index 0 and 1 advance the index, and a tap at index 2
            // finishes onboarding.
            if (CurrentStepIndex < OnboardingSteps.Count - 1)
            {
                CurrentStepIndex++;
            }
            else
            {
                // Complete onboarding
                await _onboardingService.SaveOnboardingSettingsAsync(_settings);
                // The settings are saved first so the week choice is stored.
                // CompleteOnboardingAsync then reloads that stored copy and sets only the
                // completion flag.
                await _onboardingService.CompleteOnboardingAsync();
                
                // Save week configuration to settings and update immediately
                var startsOnMonday = _settings.WeekStartDay == WeekStartDay.Monday;
                var settingsService = DependencyService.Get<XSettingsService>();
                var xSettings = settingsService.Get();
                // The value is stored as the bool's text, "True" or "False", under the general
                // week-start key.
                XSettingsUtils.Set(xSettings, "general_week_starts_on_monday", startsOnMonday.ToString());
                settingsService.Save(xSettings.Elements);
                
                // Navigate to main app
                Xamarin.Forms.Application.Current.MainPage = new Xamarin.Forms.NavigationPage(new MainPage());
            }
        }
    }
}
