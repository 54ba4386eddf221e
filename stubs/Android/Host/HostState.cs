// Stand-in for the phone itself: the state of the stand-in Android host that the host console
// (stubs/Host) and the tests read and drive (data folder, resources folder, what is on screen).
using System.Collections.Generic;

namespace Android.StandIn
{
    /// <summary>
    /// What the stand-in host knows about the phone: where the app's data and resources live, and
    /// what it has shown (toasts, dialogs, notifications) for the console to print.
    /// </summary>
    public static partial class HostState
    {
        /// <summary>
        /// The app's private data folder (SharedPreferences, SimpleStorage, files, keys).
        /// </summary>
        public static string DataDir { get; set; } = System.IO.Path.Combine(System.AppContext.BaseDirectory, "appdata");

        /// <summary>
        /// The app's Resources folder (layout/, values/, menu/, raw/…).
        /// </summary>
        public static string ResourcesDir { get; set; } = System.IO.Path.Combine(System.AppContext.BaseDirectory, "Resources");

        /// <summary>
        /// Texts of the toasts shown, oldest first.
        /// </summary>
        public static List<string> Toasts { get; } = new List<string>();

        /// <summary>
        /// The dialogs being shown, the last on top.
        /// </summary>
        public static List<Android.App.Dialog> Dialogs { get; } = new List<Android.App.Dialog>();

        /// <summary>
        /// The notifications posted and not cancelled, by id.
        /// </summary>
        public static Dictionary<int, Android.App.Notification> Notifications { get; } = new Dictionary<int, Android.App.Notification>();
    }
}
