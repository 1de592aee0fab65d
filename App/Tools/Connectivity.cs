/*
 * Reports the network as usable unless Xamarin.Essentials says there is no access at all.
 */
using Xamarin.Essentials;

namespace App.Tools
{
    public class Connectivity
    {
        public static bool IsValid()
        {
            if (Xamarin.Essentials.Connectivity.NetworkAccess == NetworkAccess.None)
            {
                return false;
            }
            return true;
       }
    }
}
