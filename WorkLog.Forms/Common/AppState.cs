using WorkLog.Core.Auth;

namespace WorkLog.Forms.Common
{
    /// <summary>
    /// App-wide values filled at start; CurrentUser stays null until someone signs in.
    /// </summary>
    public class AppState
    {
        public static AppState Instance { get; } = new AppState();

        public string AppKey { get; set; }
        public string AppPlatform { get; set; }
        public UserModel CurrentUser { get; set; }
    }
}
