/*
 * Keeps one username and password in platform secure storage under fixed keys. The getters block
 * on the async read and give null when nothing is stored; SaveCredentials skips blank usernames
 * and clears both keys before writing. DeletePassword leaves the username in place.
 */
using Xamarin.Essentials;

namespace App.Services
{
    public class CredentialsService
    {
        private const string PasswordKey = "Password";
        private const string UsernameKey = "Username";
        public string UserName => SecureStorage.GetAsync(UsernameKey).Result;
        public string Password => SecureStorage.GetAsync(PasswordKey).Result;

        public void SaveCredentials(string userName, string password)
        {
            if (string.IsNullOrWhiteSpace(userName))
                return;

            DeleteCredentials();

            SecureStorage.SetAsync(UsernameKey, userName).Wait();
            SecureStorage.SetAsync(PasswordKey, password).Wait();
        }

        public void DeleteCredentials()
        {
            SecureStorage.Remove(UsernameKey);

            SecureStorage.Remove(PasswordKey);
        }

        public void DeletePassword()
        {
            SecureStorage.Remove(PasswordKey);
        }
    }
}
