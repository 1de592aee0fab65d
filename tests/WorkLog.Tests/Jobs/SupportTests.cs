/*
 * Sends support tickets from the Open a Ticket popup on the Settings tab, with the stub servers.
 * OpenTicket walks from the main page to the popup. Send taps Send Message and waits for the
 * dialog that ends the attempt, because the ticket goes out off the UI thread. One test checks the
 * required-field warning and the stored ticket. The other sends while no Servers runs yet, then
 * retries once one does.
 */
using System.IO;
using System.Linq;
using System.Threading;
using App.Module.Support.Views;
using Newtonsoft.Json.Linq;
using WorkLog.Core.Form.Settings;
using WorkLog.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Headless;
using Xunit;

namespace WorkLog.Tests.Jobs
{
    public class SupportTests
    {
        [Fact]
        public void ATicketNeedsEveryFieldThenReachesTheSupportServerUnderTheFormTitle()
        {
            using (var driver = new AppDriver())
            {
                var popup = OpenTicket(driver);
                popup.FindByName<Entry>("nameEntry").Text = "Ann";
                popup.FindByName<Entry>("emailEntry").Text = "ann@example.com";
                // Servers starts after the AppDriver, so the stub addresses replace the closed
                // port the driver set.
                using (var servers = new Servers())
                {
                    Send(popup, 1);
                    Assert.Equal("Please fill out all required fields.", HeadlessPlatform.Dialogs[0].Message);
                    popup.FindByName<Editor>("messageEntry").Text = "The export stays locked.";
                    // Dialogs keeps counting across sends, so each Send gets the total it should
                    // reach: the warning made 1, so the sent message makes 2.
                    Send(popup, 2);

                    Assert.Equal("Message has been sent.", HeadlessPlatform.Dialogs[1].Message);
                    Assert.Empty(driver.App.MainPage.Navigation.ModalStack);
                    // Single asserts the file holds one ticket, and the message arrives with the
                    // form title and a colon in front.
                    var ticket = JObject.Parse(File.ReadAllLines(servers.Tickets).Single())["Payload"]["Model"];
                    Assert.Equal("Support Form:The export stays locked.", (string)ticket["message"]);
                    Assert.Equal("ann@example.com", (string)ticket["user"]["email"]);
                }
            }
        }

        [Fact]
        public void AnUnreachableServerShowsTheErrorAndTheNextSendPrefixesTheTitleOnce()
        {
            using (var driver = new AppDriver())
            {
                var popup = OpenTicket(driver);
                popup.FindByName<Entry>("nameEntry").Text = "Ann";
                popup.FindByName<Entry>("emailEntry").Text = "ann@example.com";
                popup.FindByName<Editor>("messageEntry").Text = "Hello";

                Send(popup, 1);
                Assert.Equal("Something went wrong. Please contact technical support.", HeadlessPlatform.Dialogs[0].Message);
                // After the error the popup stays on top, so the same fields can be sent again.
                Assert.Same(popup, driver.Top);

                using (var servers = new Servers())
                {
                    Send(popup, 2);
                    var ticket = JObject.Parse(File.ReadAllLines(servers.Tickets).Single());
                    // The title prefix appears once, not once per attempt.
                    Assert.Equal("Support Form:Hello", (string)ticket["Payload"]["Model"]["message"]);
                }
            }
        }

        /// <summary>Settings tab, Open a Ticket: the popup on top.</summary>
        private static SupportPopupPage OpenTicket(AppDriver driver)
        {
            var main = (MainPage)((NavigationPage)driver.Start().MainPage).CurrentPage;
            // Selects the second tab, Settings, whose listView holds the item picked next.
            main.CurrentPage = main.Children[1];
            var list = main.Children[1].FindByName<ListView>("listView");
            list.SelectedItem = ((System.Collections.Generic.IEnumerable<XElementModel>)list.ItemsSource).Single(i => i.Text == "Open a Ticket");
            return Assert.IsType<SupportPopupPage>(driver.Top);
        }

        /// <summary>Taps Send; the ticket goes out off the UI thread, so waits for the dialog that ends it.</summary>
        private static void Send(Page popup, int dialogs)
        {
            AppDriver.Tap(popup, "Send Message");
            // Waits up to 10 seconds; a false result fails the test instead of hanging.
            Assert.True(SpinWait.SpinUntil(() => HeadlessPlatform.Dialogs.Count == dialogs, 10000));
        }
    }
}
