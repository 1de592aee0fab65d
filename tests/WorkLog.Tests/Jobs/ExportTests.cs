/*
 * Drives the Share tab through AppDriver. The PDF and CSV export rows start locked, and a tap on
 * one opens the paywall. An approved purchase unlocks the rows, and the next tap writes the week's
 * file under Documents/Share and hands it to the share request. A second test covers an export
 * that produces no file, which shows a message and shares nothing.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using App.Module.PayWall.Views;
using Plugin.InAppBilling;
using WorkLog.Core.Form.Settings;
using WorkLog.Forms.Share.ViewModels;
using WorkLog.Forms.Share.Views;
using WorkLog.Forms.WorkLog.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Headless;
using Xunit;

namespace WorkLog.Tests.Jobs
{
    public class ExportTests
    {
        [Theory]
        [InlineData("Export to PDF", "hourstracker.pdf")]
        [InlineData("Export to CSV", "hourstracker.csv")]
        public void ALockedExportOpensThePaywallAndAfterAPurchaseTheRowSharesTheWeeksFile(string row, string file)
        {
            using (var driver = new AppDriver())
            {
                driver.Start();
                var hours = driver.Top;
                AppDriver.Tap(hours, "Share");
                var list = AppDriver.Find<ListView>(AppDriver.Find<ShareView>(hours));
                // Before any purchase, only the two export rows are locked.
                Assert.Equal(new[] { "Export to PDF", "Export to CSV" }, Rows(list).Where(r => r.Locked).Select(r => r.Text));

                using (new Servers())
                {
                    Tap(list, row);
                    var paywall = Assert.IsType<PayWallPage>(driver.Top);
                    // The locked tap writes nothing; the Share folder is not even created.
                    Assert.False(Directory.Exists(Path.Combine(driver.Home.Documents, "Share")));
                    // Without this flag the store does not complete the purchase, so Continue
                    // would leave the paywall open.
                    CrossInAppBilling.Current.ApprovePurchases = true;
                    AppDriver.Tap(paywall, "Continue");
                }
                // The purchase closes the paywall, returns to the hours page and unlocks every
                // row.
                Assert.Same(hours, driver.Top);
                Assert.DoesNotContain(Rows(list), r => r.Locked);

                Tap(list, row);
                var path = Path.Combine(driver.Home.Documents, "Share", file);
                Assert.Equal(path, Share.Requests.Single().File.FullPath);
                var bytes = File.ReadAllBytes(path);
                var text = file.EndsWith(".pdf") ? PdfText.Read(bytes) : Encoding.UTF8.GetString(bytes);
                var form = ((WorkLogVM)hours.BindingContext).FormVM.Form;
                // The shared file, read as PDF text or as UTF-8 CSV, must contain the current
                // week's title.
                Assert.Contains(form.Elements.Single(e => e.Name == "week_name").Text, text);
            }
        }

        [Fact]
        public void AnExportThatWritesNoFileSaysSoAndSharesNothing()
        {
            using (var driver = new AppDriver())
            {
                driver.Start();
                var share = (ShareVM)AppDriver.Find<ShareView>(driver.Top).BindingContext;

                // An "images" row yields no file, so the view model must show a message and make
                // no share request.
                share.ItemTapCommand.Execute(new XElementModel { Text = "Export images", Type = "listview_menuitem", Name = "images" });

                Assert.Equal("No data to export.", HeadlessPlatform.Dialogs.Single().Message);
                Assert.Empty(Share.Requests);
            }
        }

        private static IEnumerable<XElementModel> Rows(ListView list)
        {
            return (IEnumerable<XElementModel>)list.ItemsSource;
        }

        /// <summary>Selects the row, as a tap does.</summary>
        private static void Tap(ListView list, string row)
        {
            list.SelectedItem = Rows(list).Single(r => r.Text == row);
        }
    }
}
