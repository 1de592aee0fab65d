/*
 * Decides when to ask the user for a store review, from counts kept in stat.xml in the personal
 * folder. Init must run first: it loads the stats, starting fresh when the file is missing or
 * unreadable, counts one more use and saves. Invalidate then calls RateIt once uses or days since
 * the first record pass a threshold that scales with earlier prompts; RateIt marks the stats
 * rated, requests the review and saves.
 */
using System;
using System.Threading.Tasks;
using App.Tools;
using Plugin.StoreReview;
using Xamarin.Essentials;
using System.IO;

namespace App.Services
{
    public class AppRateStat
    {
        /// <summary>
        /// Read back from stat.xml after the first save, so it keeps the time the stats were first
        /// created.
        /// </summary>
        public DateTime CreationDate { get; set; } = DateTime.Now;
        public int UsesCount { get; set; }
        public int PromtCount { get; set; }
        public bool Rated { get; set; } = false;
    }

	public class AppRateService
	{
        public int DaysUntilPrompt { get; set; } = 2;
        public int UsesUntilPrompt { get; set; } = 50;
        public string MessageTitle { get; set; } = "Rate This App";
        public string Message { get; set; } = "If you like this app, could you please rate it.";
        public string CancelButtonLabel { get; set; } = "No, Thanks";
        public string RemindButtonLabel { get; set; } = "Remind Me Later";
        public string RateButtonLabel { get; set; } = "Rate It Now";

        public AppRateStat Stat { get; set; }

        private void StatLoad()
        {
            string docFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            string docFile = Path.Combine(docFolder, "stat.xml");

            var fileStorage = new FileStorage();
            var stat = fileStorage.DeSerializeObject<AppRateStat>(docFile);
            if (stat == null)
            {
                stat = new AppRateStat();
            }
            Stat = stat;
        }

        private void StatSave()
        {
            string docFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            string docFile = Path.Combine(docFolder, "stat.xml");

            var fileStorage = new FileStorage();
            fileStorage.SerializeObject(Stat, docFile);
        }

        public async void Invalidate()
        {
            if (Stat.Rated) return;

            // Example: with the defaults and PromtCount 2, uses becomes 100 and days becomes 4, so
            // a prompt needs more than 100 uses or more than 4 whole days since CreationDate.
            int uses = UsesUntilPrompt;
            if (Stat.PromtCount > 0) 
            {
                uses = UsesUntilPrompt * Stat.PromtCount;
            }
            int days = DaysUntilPrompt;
            if (Stat.PromtCount > 0)
            {
                days = DaysUntilPrompt * Stat.PromtCount;
            }

            // The return after this prompt stops the day check from prompting a second time in the
            // same call.
            if (Stat.UsesCount > uses)
            {
                await RateIt();
                return;
            }
            if ((DateTime.Now - Stat.CreationDate).Days > days)
            {
                await RateIt();
            }
        }

        public void Init()
        {
            StatLoad();
            Stat.UsesCount += 1;
            StatSave();
        }

        public async Task RateIt()
        {
            try
            {
                // Rated is set before the request, so even if it throws, later Invalidate calls
                // stop at the Rated check once this is saved.
                Stat.Rated = true;
                await CrossStoreReview.Current.RequestReview(false);
            }
            catch (Exception ex)
            {
                
            }

            Stat.PromtCount += 1;
            StatSave();
        }
    }
}
