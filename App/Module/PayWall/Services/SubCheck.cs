/*
 * Repeats the purchase restore only once a given number of days has passed, keeping the last check
 * time as JSON in validation.json in the documents folder.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace App.Module.PayWall.Services
{
    public class SubCheck
    {
        static SubCheckModel Load()
        {
            var docPath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            var subPath = Path.Combine(docPath, "validation.json");
            if (!File.Exists(subPath))
            {
                return null;
            }

            var json = File.ReadAllText(subPath);
            var result = JsonConvert.DeserializeObject<SubCheckModel>(json);
            return result;
        }

        static void Save(SubCheckModel checkModel)
        {
            var docPath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            var subPath = Path.Combine(docPath, "validation.json");
            if (File.Exists(subPath))
            {
                File.Delete(subPath);
            }

            var json = JsonConvert.SerializeObject(checkModel);
            File.WriteAllText(subPath, json);
        }

        public static async Task Validate(int days)
        {
            var inAppService = DependencyService.Get<InAppBillingService>();
            try
            {
                var subCheck = Load();
                if (subCheck == null)
                {
                    // On first run the time is recorded and no restore happens.
                    subCheck = new SubCheckModel { ValidationDate = DateTime.Now };
                    Save(subCheck);
                    return;
                }

                // With days set to 7, a record 3 days old returns here; one 10 days old goes on to
                // restore.
                if (DateTime.Now - subCheck.ValidationDate < TimeSpan.FromDays(days))
                {
                    return;
                }

                // The time is taken before Restore but saved after it, so if anything throws first
                // the old record stays and the next call retries.
                subCheck = new SubCheckModel { ValidationDate = DateTime.Now };
                await inAppService.Restore();

                Save(subCheck);
            }
            catch (Exception ex)
            {
                App.Tools.AppAnalytics.TrackCrash(ex);
            }
        }
    }
}
