/*
 * Reports whether any network access exists: only NetworkAccess.None gives false, so local-only or
 * unknown access still counts as valid.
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
