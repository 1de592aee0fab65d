/*
 * Declares an empty utility class with only a parameterless constructor.
 */
using Xamarin.Forms;
using Xamarin.Essentials;

namespace WorkLog.Forms.Share.Utils
{
    public class FileNameUtils
    {
        public FileNameUtils()
        {
        }
    }
}
