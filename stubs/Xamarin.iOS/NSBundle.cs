// Stand-in for the iOS host (assembly Xamarin.iOS): only what PdfReport.LoadFontFromResources calls.
// The app bundle is the running program's own folder.
using System;
using System.IO;

namespace Foundation
{
    public class NSBundle
    {
        public static NSBundle MainBundle { get; } = new NSBundle();

        /// <summary>
        /// The full path of name + extension in the bundle, or null when there is no such file.
        /// The extension may be given with or without its leading dot.
        /// </summary>
        public string PathForResource(string name, string extension)
        {
            var fileName = string.IsNullOrEmpty(extension) ? name : name + "." + extension.TrimStart('.');
            var path = Path.Combine(AppContext.BaseDirectory, fileName);
            return File.Exists(path) ? path : null;
        }
    }
}
