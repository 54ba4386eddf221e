using Android.OS;
using AndroidX.Fragment.App;

namespace quabeRa.Base
{
    /// <summary>
    /// Base of the app's fragment activities without an action bar. Like BaseActionBarActivity it
    /// keeps ApplicationState current.
    /// </summary>
    public class BaseFragmentActivity : FragmentActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            ApplicationState.CurrentActivity = this;
        }

        protected override void OnResume()
        {
            base.OnResume();
            ApplicationState.CurrentActivity = this;
            ApplicationState.IsAppInForground = true;
        }

        protected override void OnPause()
        {
            base.OnPause();
            ApplicationState.IsAppInForground = false;
        }
    }
}
