/*
 * Drives the app from a first start with no onboarding done. The test taps through the onboarding
 * steps and checks that the week-start choice lands in Documents/Settings/settings.json. It then
 * checks that the app shows the tabbed main page, and that a later start with the same driver does
 * too. A second test checks the continue button's text and the week panel's visibility at each
 * step.
 */
using System.IO;
using System.Linq;
using WorkLog.Forms;
using WorkLog.Forms.Onboarding.Views;
using Xamarin.Forms;
using Xunit;

namespace WorkLog.Tests.Jobs
{
    public class StartTests
    {
        [Fact]
        public void FirstStartOnboardsWithTheWeekChoiceThenLaterStartsShowTheMainPage()
        {
            using (var driver = new AppDriver(onboarded: false))
            {
                var onboarding = Assert.IsType<OnboardingPage>(driver.Start().MainPage);
                var next = onboarding.FindByName<Button>("ContinueButton");

                // Two taps pass the first two steps, so the third step reads Get Started and shows
                // the week choice.
                next.SendClicked();
                next.SendClicked();
                Assert.Equal("Get Started", next.Text);
                onboarding.FindByName<RadioButton>("SundayRadio").IsChecked = true;
                next.SendClicked();

                var settings = File.ReadAllText(Path.Combine(driver.Home.Documents, "Settings", "settings.json"));
                // Picking Sunday stores the Monday setting as the string False.
                Assert.Contains("\"Name\":\"general_week_starts_on_monday\",\"Text\":\"Week Starts On Monday\",\"Value\":\"False\"", settings);
                var main = Assert.IsType<MainPage>(Assert.IsType<NavigationPage>(driver.App.MainPage).CurrentPage);
                Assert.Equal(new[] { "Hours Report", "Settings" }, main.Children.Select(c => c.Title));

                // A second Start on the same driver finds the saved settings and goes straight to
                // the main page.
                Assert.IsType<MainPage>(((NavigationPage)driver.Start().MainPage).CurrentPage);
            }
        }

        [Fact]
        public void OnlyTheLastOnboardingStepReadsGetStarted()
        {
            using (var driver = new AppDriver(onboarded: false))
            {
                var onboarding = (OnboardingPage)driver.Start().MainPage;
                var next = onboarding.FindByName<Button>("ContinueButton");

                Assert.Equal("Continue", next.Text);
                next.SendClicked();
                Assert.Equal("Continue", next.Text);
                Assert.False(onboarding.FindByName<StackLayout>("WeekConfigurationPanel").IsVisible);
                next.SendClicked();
                Assert.Equal("Get Started", next.Text);
                Assert.True(onboarding.FindByName<StackLayout>("WeekConfigurationPanel").IsVisible);
            }
        }
    }
}
