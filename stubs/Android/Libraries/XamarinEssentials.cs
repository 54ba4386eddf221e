// Stand-in for Xamarin.Essentials' Android-only setup call (Platform.Init) and the Permissions class
// the app names in a "using static". Nothing else of Xamarin.Essentials is used.
namespace Xamarin.Essentials
{
    /// <summary>
    /// Platform setup.
    /// </summary>
    public static partial class Platform
    {
        /// <summary>
        /// Hooks Xamarin.Essentials to the activity (no-op).
        /// </summary>
        public static void Init(Android.App.Activity activity, Android.OS.Bundle bundle)
        {
        }
    }

    /// <summary>
    /// Runtime permissions.
    /// </summary>
    public static partial class Permissions
    {
    }
}
