/*
 * Runs an onboarding flow whose state lives in an OnboardingViewModel that the page creates and
 * binds to itself. The page listens for changes to the view model's current step index. Each
 * change triggers UpdateUI, which colours the step indicators, picks the step icon, sets the
 * continue button's label and shows the week panel only on step 2. InitializeComponent must run
 * before the first UpdateUI call.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using WorkLog.Forms.Onboarding.ViewModels;

namespace WorkLog.Forms.Onboarding.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OnboardingPage : ContentPage
    {
        #region Fields

        private OnboardingViewModel _viewModel;
        /// <summary>
        /// Maps a step index to the icon text for that step; an index with no entry leaves the
        /// previous icon showing.
        /// </summary>
        private readonly Dictionary<int, string> _stepIcons = new Dictionary<int, string>
        {
            { 0, "👋" },
            { 1, "📝" },
            { 2, "📅" },
            { 3, "💰" }
        };

        #endregion

        #region Constructor

        public OnboardingPage()
        {
            // Creates the named elements (indicators, icon, button, panel) that UpdateUI writes
            // to, so it must come before the first UpdateUI call.
            InitializeComponent();
            
            _viewModel = new OnboardingViewModel();
            BindingContext = _viewModel;
            
            // Subscribe to view model changes
            _viewModel.PropertyChanged += OnViewModelPropertyChanged;
            
            // Initialize UI
            UpdateUI();
        }

        #endregion

        #region Event Handlers

        private void OnViewModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only step changes refresh the UI; IsLastStep is read fresh inside UpdateUI, so its
            // own change notification is not needed here.
            if (e.PropertyName == nameof(OnboardingViewModel.CurrentStepIndex))
            {
                UpdateUI();
            }
        }

        private void OnWeekStartChanged(object sender, CheckedChangedEventArgs e)
        {
            // The data binding will handle updating the view model
            // This is handled automatically through the TwoWay binding
        }

        #endregion

        #region UI Methods

        private void UpdateUI()
        {
            var currentStep = _viewModel.CurrentStepIndex;
            
            // Update step indicators
            UpdateStepIndicator(Step1Indicator, currentStep >= 0);
            // Indicators fill up to and including the current step: at step 1, Step1 and Step2 are
            // active and Step3 stays inactive.
            UpdateStepIndicator(Step2Indicator, currentStep >= 1);
            UpdateStepIndicator(Step3Indicator, currentStep >= 2);
            
            // Update step icon
            if (_stepIcons.ContainsKey(currentStep))
            {
                StepIcon.Text = _stepIcons[currentStep];
            }
            
            // Update continue button
            ContinueButton.Text = _viewModel.IsLastStep ? "Get Started" : "Continue";
            
            // Show/hide week configuration panel
            WeekConfigurationPanel.IsVisible = currentStep == 2;
        }

        private void UpdateStepIndicator(Frame indicator, bool isActive)
        {
            // Active indicators get the blue accent colour and inactive ones get light grey.
            indicator.BackgroundColor = isActive ? 
                Color.FromHex("#007ACC") : 
                Color.FromHex("#E0E0E0");
        }

        #endregion
    }
}
