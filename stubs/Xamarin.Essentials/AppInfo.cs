// Device stand-in (assembly Xamarin.Essentials), written from this project's caller
// (AppActivator): the app's package name, which never contains "paid" (a paid build).
namespace Xamarin.Essentials
{
    public static class AppInfo
    {
        public static string PackageName => "com.worklog.hourstracker";
    }
}
