// Device stand-in (assembly Xamarin.Essentials), written from this project's caller (ShareUtils):
// the share sheet prints "Share: <title> <file path>" and records the requests.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Share
    {
        /// <summary>
        /// Every request handed to the share sheet, oldest first; a test may read or clear it.
        /// </summary>
        public static List<ShareFileRequest> Requests { get; } = new List<ShareFileRequest>();

        public static Task RequestAsync(ShareFileRequest request)
        {
            Requests.Add(request);
            Console.WriteLine("Share: " + request.Title + " " + request.File?.FullPath);
            return Task.CompletedTask;
        }
    }

    public class ShareFileRequest
    {
        public string Title { get; set; }

        public ShareFile File { get; set; }
    }

    public class ShareFile
    {
        public ShareFile(string fullPath)
        {
            FullPath = fullPath;
        }

        public string FullPath { get; }
    }
}
