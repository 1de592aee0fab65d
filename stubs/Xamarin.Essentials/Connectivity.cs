// Device stand-in (assembly Xamarin.Essentials), written from this project's caller
// (App.Tools.Connectivity): the device is always on the internet.
namespace Xamarin.Essentials
{
    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess => NetworkAccess.Internet;
    }

    public enum NetworkAccess
    {
        None,
        Internet
    }
}
