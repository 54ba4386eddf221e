using Android.App;

namespace quabeRa.Base
{
    /// <summary>
    /// Process-wide view of the screen the user is on. The base activities keep it current, so
    /// helpers, services and receivers can reach the front activity without holding a context.
    /// </summary>
    public static class ApplicationState
    {
        /// <summary>
        /// The activity that came to the front last. It is not cleared when that activity pauses
        /// or finishes, so callers check IsFinishing/IsDestroyed before showing anything on it.
        /// </summary>
        public static Activity CurrentActivity { get; set; }

        /// <summary>
        /// True while one of the app's activities is resumed, false once it pauses.
        /// </summary>
        public static bool IsAppInForground { get; set; }
    }
}
