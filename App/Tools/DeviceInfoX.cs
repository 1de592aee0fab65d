/*
 * Plain holder for a single string Id, with no behavior.
 */
namespace App.Tools
{
    public class DeviceInfoX
    {
        public string Id { get; set; }
    }
}
