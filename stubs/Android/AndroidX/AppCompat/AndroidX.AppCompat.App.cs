// Stand-in for Xamarin.AndroidX.AppCompat's AndroidX.AppCompat.App: AppCompatActivity, its action
// bar (a toolbar set with SetSupportActionBar) and ActionBarDrawerToggle.
using Android.App;
using Android.Views;

namespace AndroidX.AppCompat.App
{
    /// <summary>
    /// An activity with an app bar.
    /// </summary>
    public partial class AppCompatActivity : AndroidX.Fragment.App.FragmentActivity
    {
        private ActionBar actionBar;

        /// <summary>
        /// Creates the activity.
        /// </summary>
        public AppCompatActivity()
        {
        }

        /// <summary>
        /// The app bar, or null if none was set.
        /// </summary>
        public ActionBar SupportActionBar => actionBar;

        /// <summary>
        /// Uses a toolbar as the activity's app bar.
        /// </summary>
        public void SetSupportActionBar(AndroidX.AppCompat.Widget.Toolbar toolbar)
        {
            actionBar = toolbar == null ? null : new ActionBar(toolbar);
        }
    }

    /// <summary>
    /// The activity's app bar.
    /// </summary>
    public partial class ActionBar : Java.Lang.Object
    {
        internal ActionBar(AndroidX.AppCompat.Widget.Toolbar toolbar)
        {
            Toolbar = toolbar;
        }

        /// <summary>
        /// The toolbar that shows the bar.
        /// </summary>
        internal AndroidX.AppCompat.Widget.Toolbar Toolbar { get; }

        /// <summary>
        /// The title.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Sets the icon (null for none).
        /// </summary>
        public void SetIcon(Android.Graphics.Drawables.Drawable icon)
        {
        }
    }

    /// <summary>
    /// Ties a drawer layout to the app bar's drawer button.
    /// </summary>
    public partial class ActionBarDrawerToggle : Java.Lang.Object, AndroidX.DrawerLayout.Widget.DrawerLayout.IDrawerListener
    {
        /// <summary>
        /// Creates the toggle for an activity, its drawer and toolbar.
        /// </summary>
        public ActionBarDrawerToggle(global::Android.App.Activity activity, AndroidX.DrawerLayout.Widget.DrawerLayout drawerLayout, AndroidX.AppCompat.Widget.Toolbar toolbar, int openDrawerContentDescRes, int closeDrawerContentDescRes)
        {
        }

        /// <summary>
        /// Whether the drawer button is shown.
        /// </summary>
        public bool DrawerIndicatorEnabled { get; set; } = true;

        /// <summary>
        /// Brings the button in line with the drawer's state.
        /// </summary>
        public void SyncState()
        {
        }

        /// <summary>
        /// Passes a configuration change on.
        /// </summary>
        public void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
        {
        }

        /// <summary>
        /// Handles the drawer button's menu item; false for other items.
        /// </summary>
        public bool OnOptionsItemSelected(IMenuItem item)
        {
            return false;
        }

        /// <summary>Called when the drawer has opened.</summary>
        public virtual void OnDrawerOpened(View drawerView)
        {
        }

        /// <summary>Called when the drawer has closed.</summary>
        public virtual void OnDrawerClosed(View drawerView)
        {
        }

        /// <summary>Called as the drawer slides.</summary>
        public virtual void OnDrawerSlide(View drawerView, float slideOffset)
        {
        }

        /// <summary>Called when the drawer's motion state changes.</summary>
        public virtual void OnDrawerStateChanged(int newState)
        {
        }
    }
}
