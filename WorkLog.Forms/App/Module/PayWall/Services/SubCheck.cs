/*
 * Limits how often subscriptions are revalidated by keeping the last check time in validation.json
 * under the documents folder. Validate records the time on its first run without validating and
 * returns early while fewer than days have passed. Otherwise it calls InAppBillingService.Restore
 * and then saves the new time. Any exception, including an unreadable file, is reported as a crash
 * event and leaves the stored date unchanged, so the next call tries again.
 */
using Newtonsoft.Json;
using System;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace App.Module.PayWall.Services
{
    public class SubCheck
    {
        static SubCheckModel Load()
        {
            var filePath = Path.Combine(Environment.GetFolderPath(
                            Environment.SpecialFolder.MyDocuments),
                            "validation.json");

            // A missing file returns null, which Validate treats as a first run.
            if (!File.Exists(filePath))
                return null;

            return JsonConvert.DeserializeObject<SubCheckModel>(
                File.ReadAllText(filePath)
            );
        }

        static void Save(SubCheckModel checkModel)
        {
            var filePath = Path.Combine(Environment.GetFolderPath(
                            Environment.SpecialFolder.MyDocuments),
                            "validation.json");

            if (File.Exists(filePath))
                File.Delete(filePath);

            var txt = JsonConvert.SerializeObject(checkModel);
            File.WriteAllText(filePath, txt);
        }

        public static async Task Validate(int days)
        {
            var billing = DependencyService.Get<InAppBillingService>();

            try
            {
                var subCheck = Load();
                if (subCheck == null)
                {
                    subCheck = new SubCheckModel
                    {
                        ValidationDate = DateTime.Now
                    };

                    Save(subCheck);
                    return;
                }

                // With days = 7, a check saved 3 days ago returns here, while one saved 8 days ago
                // goes on to Restore; times are local.
                var diff = (DateTime.Now - subCheck.ValidationDate);
                if (diff < TimeSpan.FromDays(days))
                    return;

                //run validation 
                subCheck = new SubCheckModel
                {
                    ValidationDate = DateTime.Now
                };

                // Restore rewrites the premium marker from the store, and the new date is saved
                // only after Restore completes.
                await billing.Restore();

                Save(subCheck);
            }
            catch (Exception ex)
            {
                App.Tools.AppAnalytics.TrackCrash(ex);
            }
        }
    }
}
