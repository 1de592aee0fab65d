// Stand-in for the device's Xamarin.Forms platform: the system resources (Device.Styles) that
// Application's constructor asks DependencyService for.
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Headless
{
    /// <summary>
    /// Plain label styles under the Device.Styles keys.
    /// </summary>
    internal class HeadlessSystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            var resources = new ResourceDictionary();
            foreach (var key in new[]
            {
                Device.Styles.TitleStyleKey,
                Device.Styles.SubtitleStyleKey,
                Device.Styles.BodyStyleKey,
                Device.Styles.CaptionStyleKey,
                Device.Styles.ListItemTextStyleKey,
                Device.Styles.ListItemDetailTextStyleKey,
            })
            {
                resources[key] = new Style(typeof(Label));
            }
            return resources;
        }
    }
}
