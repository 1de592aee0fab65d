// Device stand-in (assembly Xamarin.Essentials), written from this project's callers
// (CredentialsService, SettingsService, OnboardingService): secure storage kept as a JSON file of
// keys and values in the device's app data,
// $HOME/.local/share/com.worklog.hourstracker/securestorage.json on Linux.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Xamarin.Essentials
{
    public static class SecureStorage
    {
        private static readonly object Lock = new object();

        /// <summary>
        /// The value stored under key, or null when there is none.
        /// </summary>
        public static Task<string> GetAsync(string key)
        {
            lock (Lock)
            {
                Load().TryGetValue(key, out var value);
                return Task.FromResult(value);
            }
        }

        public static Task SetAsync(string key, string value)
        {
            lock (Lock)
            {
                var values = Load();
                values[key] = value;
                Save(values);
                return Task.CompletedTask;
            }
        }

        public static void Remove(string key)
        {
            lock (Lock)
            {
                var values = Load();
                if (values.Remove(key))
                {
                    Save(values);
                }
            }
        }

        /// <summary>
        /// Found again on each call, so it follows a change of HOME.
        /// </summary>
        private static string FilePath
        {
            get
            {
                var appData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);
                return Path.Combine(appData, AppInfo.PackageName, "securestorage.json");
            }
        }

        private static Dictionary<string, string> Load()
        {
            var path = FilePath;
            if (!File.Exists(path))
            {
                return new Dictionary<string, string>();
            }
            return JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path)) ?? new Dictionary<string, string>();
        }

        private static void Save(Dictionary<string, string> values)
        {
            var path = FilePath;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, JsonConvert.SerializeObject(values, Formatting.Indented));
        }
    }
}
