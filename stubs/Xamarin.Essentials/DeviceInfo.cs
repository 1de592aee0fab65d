// Device stand-in (assembly Xamarin.Essentials), written from this project's callers (MainPage,
// PayWallPage, PayWallUtils): the device's platform is the stand-in's own, "Headless", neither iOS
// nor Android.
using System;

namespace Xamarin.Essentials
{
    public static class DeviceInfo
    {
        public static DevicePlatform Platform => DevicePlatform.Headless;
    }

    public readonly struct DevicePlatform : IEquatable<DevicePlatform>
    {
        private readonly string _name;

        private DevicePlatform(string name)
        {
            _name = name;
        }

        /// <summary>
        /// Of the library's platforms, only iOS and Android are defined here; Xamarin.Essentials
        /// also has others, such as UWP, macOS and Unknown.
        /// </summary>
        public static DevicePlatform iOS { get; } = new DevicePlatform("iOS");

        public static DevicePlatform Android { get; } = new DevicePlatform("Android");

        internal static DevicePlatform Headless { get; } = new DevicePlatform("Headless");

        public static bool operator ==(DevicePlatform left, DevicePlatform right) => left.Equals(right);

        public static bool operator !=(DevicePlatform left, DevicePlatform right) => !left.Equals(right);

        public bool Equals(DevicePlatform other) => string.Equals(_name, other._name);

        public override bool Equals(object obj) => obj is DevicePlatform other && Equals(other);

        public override int GetHashCode() => _name?.GetHashCode() ?? 0;

        public override string ToString() => _name ?? string.Empty;
    }
}
