/*
 * Shows the confirmation screen for an emergency that has already been reported. OnCreate reads
 * the stored EmergencyDetails from "MkMobileStorage". When the status equals 2, it shows
 * EmergencyConfirmedFragment for that EcGuid; in every other case it starts MainActivity. A static
 * flag tracks whether the screen is between OnResume and OnStop or OnDestroy. A static toolbar
 * lets SetEmergencyToolbarIcon swap the navigation icon without an instance.
 */
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.Fragment.App;
using Java.Lang;
using Galdarix.Ble.DataContracts;
using quabeRa.Base;
using quabeRa.Fragments;
using quabeRa.Helper;
using quabeRa.Model;
using PerpetualEngine.Storage;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;


namespace quabeRa.Activities
{
    [Activity(Label = "EmergencyReportedActivity", Exported = false, ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class EmergencyReportedActivity : BaseActionBarActivity, View.IOnClickListener
    {
        #region field
        public TextView ToolbarEmerencyTitle { get; set; }
        TextView ToolbarCall911 { get; set; }
        public static Toolbar toolbarEmergencyReportedActivity { get; set; }

        #endregion
        /// <summary>
        /// Set in OnResume and cleared in OnStop and OnDestroy; static, so it can be read without
        /// holding this activity.
        /// </summary>
        public static bool IsEmergencyReportedActivityShow { get; set; }
        #region lifeCycleMethod
        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {

                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.EmergencyReportedActivity);

                toolbarEmergencyReportedActivity = FindViewById<Toolbar>(Resource.Id.toolbarEmergencyReportedActivity);
                SetSupportActionBar(toolbarEmergencyReportedActivity);
                // Clears the action bar title; the toolbar layout has its own title TextView.
                SupportActionBar.Title = null;
                toolbarEmergencyReportedActivity.SetNavigationOnClickListener(this);
                ToolbarEmerencyTitle = FindViewById<TextView>(Resource.Id.ToolbarEmerencyTitle);
                ToolbarCall911 = FindViewById<TextView>(Resource.Id.Call911);
                // Disabled in drill mode, so a drill cannot open the dialer from this button.
                ToolbarCall911.Enabled = !DroidUtilities.CheckForDrillMode();
                ToolbarCall911.Text = "Call " + DroidUtilities.EmergencyNumber;
                ToolbarCall911.Click += ToolbarCall911_Click;
                EnterpriseHelper.SetBackgroundResource(FindViewById<RelativeLayout>(Resource.Id.LytXamEmergencyReportApproval), this, EnterpriseHelper.LightBGDict);
                // Hidden after its text and click handler are set.
                ToolbarCall911.Visibility = ViewStates.Gone;

                // The storage context must be set before EditGroup reads the stored details.
                SimpleStorage.SetContext(Android.App.Application.Context);
                EmergencyDetails emergencyDetails = SimpleStorage.EditGroup.Invoke("MkMobileStorage").Get<EmergencyDetails>("EmergencyDetails", null);
             

                // Only status value 2 shows the confirmation; null details or any other status
                // fall to the else branch.
                if (emergencyDetails != null && emergencyDetails.EmergencyStatus == 2)
                {
                    // This is the only entry the activity adds, so a single back press finishes
                    // the activity rather than popping it.
                    SupportFragmentManager.BeginTransaction().Replace(Resource.Id.frmEmergencyConfirmedContainer, new EmergencyConfirmedFragment(EmergencyType.None, emergencyDetails.EcGuid, true)).AddToBackStack("EmergencyConfirmedFragment").CommitAllowingStateLoss();
                }
                else
                {
                    // Started through the application context; this activity is not finished and
                    // stays on the back stack.
                    DroidUtilities.StartActivity(Android.App.Application.Context, typeof(MainActivity));

                }
            }
            catch (System.Exception ex)
            {
                DroidUtilities.LogAnalytics(nameof(EmergencyReportedActivity), ex.Message, LogType.Exception);
            }
        }

        private void ToolbarCall911_Click(object sender, System.EventArgs e)
        {
            DroidUtilities.OpenPhoneDialer(this, DroidUtilities.EmergencyNumber, this);
        }

        /// <summary>
        /// Navigation-icon taps arrive here and do nothing.
        /// </summary>
        public void OnClick(View v)
        {

        }
        public override void OnBackPressed()
        {
            // With one entry or none, the activity finishes instead of popping its last fragment.
            if (SupportFragmentManager.BackStackEntryCount <= 1)
            {
                Finish();
                return;
            }
            base.OnBackPressed();
        }
        protected override void OnResume()
        {
            IsEmergencyReportedActivityShow = true;
            base.OnResume();
        }
        protected override void OnStop()
        {
            // Cleared on stop as well as destroy, so the flag is false whenever the screen is no
            // longer visible.
            IsEmergencyReportedActivityShow = false;
            base.OnStop();
        }
        protected override void OnDestroy()
        {
            IsEmergencyReportedActivityShow = false;
            base.OnDestroy();
        }
        #endregion
        #region customMethod
        /// <summary>
        /// 1 sets the enterprise logo, 2 ic_arrow_back_24px, 3 a transparent color resource; other
        /// values only log. Requires OnCreate to have set the static toolbar.
        /// </summary>
        public static void SetEmergencyToolbarIcon(int i)
        {
            switch (i)
            {
                case 1:
                    EnterpriseHelper.SetNavigationIcon(toolbarEmergencyReportedActivity, Android.App.Application.Context, EnterpriseHelper.LogoHeaderDict);
                    break;
                case 2:
                    toolbarEmergencyReportedActivity.SetNavigationIcon(Resource.Drawable.ic_arrow_back_24px);
                    break;
                case 3:
                    toolbarEmergencyReportedActivity.SetNavigationIcon(Android.Resource.Color.Transparent);
                    break;
             
                default:
                    Android.Util.Log.Debug("Information", "No opetion exist.");
                    break;
            }
        }
        #endregion
    }
}
