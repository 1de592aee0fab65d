// Device stand-in (assembly Xamarin.Essentials), written for this project's CameraTools: the camera
// "takes" the picture file named by the environment variable WORKLOG_CAMERA_PICTURE, and takes
// none (null) while that is unset or empty.
using System;
using System.IO;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class MediaPicker
    {
        public static Task<FileResult> CapturePhotoAsync()
        {
            var path = Environment.GetEnvironmentVariable("WORKLOG_CAMERA_PICTURE");
            if (string.IsNullOrEmpty(path))
            {
                return Task.FromResult<FileResult>(null);
            }
            return Task.FromResult(new FileResult(path));
        }
    }

    public class FileResult
    {
        public FileResult(string fullPath)
        {
            FullPath = fullPath;
            FileName = Path.GetFileName(fullPath);
        }

        public string FullPath { get; }

        public string FileName { get; }

        public Task<Stream> OpenReadAsync()
        {
            return Task.FromResult<Stream>(File.OpenRead(FullPath));
        }
    }
}
