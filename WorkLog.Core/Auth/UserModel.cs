/*
 * Holds a user's display name and email as two settable strings.
 */
namespace WorkLog.Core.Auth
{
    public class UserModel
    {
        public string Name { get; set; }
        public string Email { get; set; }
    }
}
