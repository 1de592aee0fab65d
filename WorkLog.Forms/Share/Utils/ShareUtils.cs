/*
 * Opens the platform share sheet for one file through Xamarin.Essentials.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace WorkLog.Forms.Share.Utils
{
    public class ShareUtils
    {
        public static async Task Share(string title, string message, string path)
        {
            // A path that does not exist returns quietly, so no share sheet appears.
            if (File.Exists(path) == false)
                return;

            await Xamarin.Essentials.Share.RequestAsync(new ShareFileRequest
            {
                Title = title,
                File = new ShareFile(path)
            });
        }
    }
}
