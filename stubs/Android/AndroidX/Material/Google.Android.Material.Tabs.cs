// Stand-in for Xamarin.Google.Android.Material's Google.Android.Material.Tabs namespace (named by a
// using only).
namespace Google.Android.Material.Tabs
{
    /// <summary>
    /// A row of tabs.
    /// </summary>
    public partial class TabLayout : global::Android.Widget.FrameLayout
    {
        /// <summary>
        /// Creates the tab row in the context.
        /// </summary>
        public TabLayout(global::Android.Content.Context context) : base(context)
        {
        }
    }
}
