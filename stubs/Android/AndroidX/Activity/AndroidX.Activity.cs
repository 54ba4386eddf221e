// Stand-in for Xamarin.AndroidX.Activity: ComponentActivity, the base of FragmentActivity.
namespace AndroidX.Activity
{
    /// <summary>
    /// An activity with a lifecycle (base of FragmentActivity and AppCompatActivity).
    /// </summary>
    public partial class ComponentActivity : AndroidX.Core.App.ComponentActivity
    {
        /// <summary>
        /// Creates the activity.
        /// </summary>
        public ComponentActivity()
        {
        }
    }
}
