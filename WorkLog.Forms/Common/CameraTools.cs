using System;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace WorkLog.Forms.Common
{
    public class CameraTools
    {
        /// <summary>
        /// Takes a picture with the device camera and stores it in directory under a new file name.
        /// Returns the file's path, or null when no picture was taken.
        /// </summary>
        public static async Task<string> TakePictureAsync(string directory)
        {
            var photo = await MediaPicker.CapturePhotoAsync();
            if (photo == null)
            {
                return null;
            }

            var path = Path.Combine(directory, Guid.NewGuid().ToString() + Path.GetExtension(photo.FileName));
            using (var source = await photo.OpenReadAsync())
            using (var target = File.Create(path))
            {
                await source.CopyToAsync(target);
            }

            return path;
        }
    }
}
