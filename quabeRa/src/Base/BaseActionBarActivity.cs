using System.Linq;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;
using quabeRa.Helper;

namespace quabeRa.Base
{
    /// <summary>
    /// Base of the app's action-bar activities. It keeps ApplicationState current and holds what
    /// PermissionHelper stores before a permission request, so the result can be handed back.
    /// </summary>
    public class BaseActionBarActivity : AppCompatActivity
    {
        /// <summary>
        /// The fragment that asked for the pending permissions; it receives the result.
        /// </summary>
        public Fragment CurrentFragment { get; set; }

        /// <summary>
        /// The number to dial once the pending permission request is granted.
        /// </summary>
        public string ContactNumber { get; set; }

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

        /// <summary>
        /// Hands the result to the fragment that asked, and dials the stored number when the
        /// request made for it was granted.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            CurrentFragment?.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            if (!string.IsNullOrEmpty(ContactNumber) && grantResults != null && grantResults.Length > 0
                && grantResults.All(x => x == Permission.Granted))
            {
                string numberToDial = ContactNumber;
                ContactNumber = string.Empty;
                DroidUtilities.StartDialer(this, numberToDial);
            }
        }

        /// <summary>
        /// Sets the Avenir font of the given weight on a view of this activity.
        /// </summary>
        public void OverrideFontsToAvenir(AvenirFontSize fontSize, View view)
        {
            DroidUtilities.OverrideFontsToAvenir(this, fontSize, view);
        }
    }
}
