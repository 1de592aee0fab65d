/*
 * Stores string settings in platform secure storage by key. Save ignores blank key names, removes
 * any old value, then writes and waits; Get blocks and returns null for a missing key.
 */
using Xamarin.Essentials;

namespace App.Services
{
	public class SettingsService
	{
        public void Save(string keyName, string keyValue)
        {
            if (string.IsNullOrWhiteSpace(keyName))
                return;

            Delete(keyName);

            SecureStorage.SetAsync(keyName, keyValue).Wait();
        }
        public string Get(string keyName)
        {
            return SecureStorage.GetAsync(keyName).Result;
        }
        public void Delete(string keyName)
        {
            SecureStorage.Remove(keyName);
        }
    }
}
