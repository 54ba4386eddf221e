/*
 * Shows the rejection details of a stored emergency, but only when the record saved under
 * EmergencyDetails has a non-blank EcGuid and status 4. Otherwise it shows a sorry alert saying
 * the request was already handled, and its callback moves on to the main screen. Back always ends
 * at MainActivity and closes this activity, while a tap on the toolbar navigation icon does
 * nothing. The toolbar is kept static so SetEmergencyToolbarIcon can change its icon without an
 * instance.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Microsoft.AppCenter.Crashes;
using quabeRa.Base;
using quabeRa.Helper;
using quabeRa.Model;
using PerpetualEngine.Storage;
using AlertDialog = Android.App.AlertDialog;

namespace quabeRa.Activities
{
    [Activity(Label = "EmergencyRejected", Exported = false)]
    public class EmergencyRejected : BaseActionBarActivity, View.IOnClickListener
    {
        RelativeLayout rLayoutMain;
        public TextView ToolbarEmerencyTitle { get; set; }
        public TextView ToolbarCall911 { get; set; }
        /// <summary>
        /// Static and set in OnCreate; SetEmergencyToolbarIcon needs it to be non-null.
        /// </summary>
        public static AndroidX.AppCompat.Widget.Toolbar toolbarEmergencyApprovalScreen { get; set; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.emergency_rejected);
                toolbarEmergencyApprovalScreen = FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbarEmergencyApprovalScreen);
                SetSupportActionBar(toolbarEmergencyApprovalScreen);
                SupportActionBar.Title = null;
                toolbarEmergencyApprovalScreen.SetNavigationOnClickListener(this);
                ToolbarEmerencyTitle = FindViewById<TextView>(Resource.Id.toolbarTitle);
                ToolbarCall911 = FindViewById<TextView>(Resource.Id.toolbarCallNum);
                ToolbarCall911.Enabled = !DroidUtilities.CheckForDrillMode();
                ToolbarCall911.Text = "Call " + DroidUtilities.EmergencyNumber;
                // The call button is labelled and enabled or disabled by drill mode, but it is
                // hidden on this screen.
                ToolbarCall911.Visibility = ViewStates.Gone;
                rLayoutMain = FindViewById<RelativeLayout>(Resource.Id.RLayoutMain);
                EnterpriseHelper.SetBackgroundResource(rLayoutMain, this, EnterpriseHelper.LightBGDict);
                // Storage is given the application context before this activity's first read.
                SimpleStorage.SetContext(Application.Context);
                var emergencydetails = SimpleStorage.EditGroup("MkMobileStorage").Get<EmergencyDetails>("EmergencyDetails", null);
                // Example: status 4 with a non-blank EcGuid shows EmergencyRejectedFragment, while
                // status 4 with a blank EcGuid, any other status, or no record shows the alert
                // instead.
                if (emergencydetails != null && !string.IsNullOrWhiteSpace(emergencydetails.EcGuid) && emergencydetails.EmergencyStatus == 4)
                {
                    SupportFragmentManager.BeginTransaction().Replace(Resource.Id.frameLayoutEmergencyApproval, new Fragments.EmergencyRejectedFragment(emergencydetails))
                              .AddToBackStack(AppFragments.EmergencyRejectedFragment.ToString()).CommitAllowingStateLoss();
                }
                else
                {
                    DroidUtilities.ShowAlertBox(this, EnterpriseHelper.GetTextForCurrentEnterprise(this, Resource.String.alert_title_sorry), "Action has been already taken for this request",
                        () =>
                        {
                            return DroidUtilities.StartMainActivity();
                        });
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("EmergencyRejected", ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Empty, so tapping the toolbar navigation icon does nothing.
        /// </summary>
        public void OnClick(View v)
        {

        }

        /// <summary>
        /// Runs the default back step, then starts MainActivity and finishes, so back always leaves
        /// this screen for the main one.
        /// </summary>
        public override void OnBackPressed()
        {
            base.OnBackPressed();
            DroidUtilities.StartActivity(Application.Context, typeof(MainActivity));
            Finish();
        }

        /// <summary>
        /// 1 shows the enterprise logo, 2 the cancel icon and 3 a transparent icon; other values
        /// only log.
        /// </summary>
        public static void SetEmergencyToolbarIcon(int i)
        {
            switch (i)
            {
                case 1:
                    EnterpriseHelper.SetNavigationIcon(toolbarEmergencyApprovalScreen, Android.App.Application.Context, EnterpriseHelper.LogoHeaderDict);
                    break;
                case 2:
                    toolbarEmergencyApprovalScreen.SetNavigationIcon(Resource.Drawable.btn_cancel_selection);
                    break;
                case 3:
                    toolbarEmergencyApprovalScreen.SetNavigationIcon(Android.Resource.Color.Transparent);
                    break;
                default:
                    Android.Util.Log.Debug("Error", "No opetion exist.");
                    break;
            }
        }

        /// <summary>
        /// Top back-stack entry name, or an empty string when the stack is empty.
        /// </summary>
        private string GetCurrentFragmentName()
        {
            int count = this.SupportFragmentManager.BackStackEntryCount;
            if (count <= 0)
            {
                return "";
            }
            return this.SupportFragmentManager.GetBackStackEntryAt(this.SupportFragmentManager.BackStackEntryCount - 1).Name;
        }
    }
}
