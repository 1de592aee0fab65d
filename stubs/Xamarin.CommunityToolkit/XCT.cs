// Replacement for the Xamarin.CommunityToolkit package, written from this project's caller
// (XCTInitCaller): Init has nothing to set up.
namespace Xamarin.CommunityToolkit.Helpers
{
    public static class XCT
    {
        public static void Init()
        {
        }
    }
}
