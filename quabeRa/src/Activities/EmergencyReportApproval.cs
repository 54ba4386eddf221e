/*
 * Hosts the approval flow for a pending emergency inside one fragment container. OnCreate reads
 * the stored EmergencyDetails from the "MkMobileStorage" group. If they describe an unresolved
 * emergency with a non-blank EcGuid, it shows EmergencyInitiatedAlertDetailsFragment; otherwise it
 * shows an alert whose callback starts the main activity. Navigation-icon taps and back presses
 * both parse the name of the top back-stack entry as an AppFragments value, and use it to pick the
 * next fragment or to leave for MainActivity. Every transaction here names its back-stack entry
 * after an AppFragments member, and that naming is what makes the parsing work. The toolbar and
 * several layouts are static and only usable after OnCreate has run.
 */
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.Fragment.App;
using quabeRa.Base;
using quabeRa.Fragments;
using quabeRa.Helper;
using quabeRa.Model;
using PerpetualEngine.Storage;
using System;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;

namespace quabeRa.Activities
{
    /// <summary>
    /// Locked to portrait; AdjustResize shrinks the layout when the soft keyboard opens; not
    /// exported, so other apps cannot start it.
    /// </summary>
    [Activity(Label = "EmergencyReportApproval", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustResize, Exported = false)]
    public class EmergencyReportApproval : BaseActionBarActivity, View.IOnClickListener
    {
        #region field
        public TextView ToolbarEmerencyTitle { get; set; }
        public TextView ToolbarCall911 { get; set; }
        /// <summary>
        /// Fragment created in OnCreate and kept so OnBackPressed can reuse its loaded response,
        /// GUID and bitmap when rebuilding ApproveAlertFragment; stays null when the stored details
        /// were missing or resolved.
        /// </summary>
        EmergencyInitiatedAlertDetailsFragment emergencyInitiatedAlertDetailsFragment;
        RelativeLayout rLayoutMain;
        /// <summary>
        /// Static, so SetEmergencyToolbarIcon can reach it without an instance; each OnCreate
        /// overwrites it with the newest activity's toolbar.
        /// </summary>
        public static Toolbar toolbarEmergencyApprovalScreen { get; set; }
        /// <summary>
        /// OnBackPressed hides this layout after a pop if it is showing.
        /// </summary>
        public static RelativeLayout RlEmergencyImageMainLayout { get; set; }
        public static ImageView ImgPopUpView { get; set; }
        public static LinearLayout MainLayout { get; set; }
        /// <summary>
        /// Read once in OnCreate and handed to every new EmergencyInitiatedAlertDetailsFragment
        /// this activity creates.
        /// </summary>
        EmergencyDetails emergencyDetails;
        #endregion

        #region lifeCycleMethod
        protected override void OnCreate(Bundle savedInstanceState)
        {
            // Any exception during setup is logged to analytics and swallowed, leaving the
            // activity open with whatever views were already set up.
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.EmergencyReportApprovalActivity);
                toolbarEmergencyApprovalScreen = FindViewById<Toolbar>(Resource.Id.toolbarEmergencyApprovalScreen);
                SetSupportActionBar(toolbarEmergencyApprovalScreen);
                // Clears the action bar title; the toolbar layout carries its own title TextView.
                SupportActionBar.Title = null;
                // Navigation-icon taps are routed to OnClick below.
                toolbarEmergencyApprovalScreen.SetNavigationOnClickListener(this);
                ToolbarEmerencyTitle = FindViewById<TextView>(Resource.Id.ToolbarEmerencyTitle);

                ToolbarCall911 = FindViewById<TextView>(Resource.Id.Call911);
                // Disabled in drill mode, so a drill cannot open the dialer from this button.
                ToolbarCall911.Enabled = !DroidUtilities.CheckForDrillMode();
                ToolbarCall911.Text = "Call " + DroidUtilities.EmergencyNumber;
                ToolbarCall911.Click += ToolbarCall911_Click;
                // Hidden right after its text and click handler are set.
                ToolbarCall911.Visibility = ViewStates.Gone;
                rLayoutMain = FindViewById<RelativeLayout>(Resource.Id.LytXamEmergencyReportApproval);


                EnterpriseHelper.SetBackgroundResource(rLayoutMain, this, EnterpriseHelper.LightBGDict);


                RlEmergencyImageMainLayout = FindViewById<RelativeLayout>(Resource.Id.RlEmergencyImageMainLayout);
                MainLayout = FindViewById<LinearLayout>(Resource.Id.MainLayout);
                ImgPopUpView = FindViewById<ImageView>(Resource.Id.ImgPopUpView);
                SetViewTypeFace();
                // SimpleStorage needs a context before EditGroup can read the stored group.
                SimpleStorage.SetContext(Android.App.Application.Context);
                emergencyDetails = SimpleStorage.EditGroup.Invoke("MkMobileStorage").Get<EmergencyDetails>("EmergencyDetails", null);


                // All three checks must pass: details exist, EcGuid is not blank, and the status
                // is not Resolved; for example, a stored record marked Resolved goes to the alert
                // branch instead.
                if (emergencyDetails != null && !String.IsNullOrWhiteSpace(emergencyDetails.EcGuid) && emergencyDetails.EmergencyStatus != (int)Galdarix.Ble.DataContracts.EmergencyStatus.Resolved)
                {
                    emergencyInitiatedAlertDetailsFragment = new EmergencyInitiatedAlertDetailsFragment(emergencyDetails);
                    // The back-stack entry is named with the enum member's text so
                    // GetCurrentFragmentName can parse it back; CommitAllowingStateLoss lets the
                    // commit proceed even after state has been saved.
                    SupportFragmentManager.BeginTransaction().Replace(Resource.Id.FrmEmergenctContainer, emergencyInitiatedAlertDetailsFragment).AddToBackStack(AppFragments.EmergencyInitiatedAlertDetailsFragment.ToString()).CommitAllowingStateLoss();
                }
                else
                {
                    // The callback passed here starts the main activity.
                    DroidUtilities.ShowAlertBox(this,EnterpriseHelper.GetTextForCurrentEnterprise(this,Resource.String.GLOBAL_MODE),"Action has been already taken for this request", () => DroidUtilities.StartMainActivity());
                }

            }
            catch(Exception ex)
            {
                DroidUtilities.LogAnalytics(nameof(EmergencyReportApproval), ex.Message, LogType.Exception);
            }
        }

        private void ToolbarCall911_Click(object sender, EventArgs e)
        {
            // Hands the configured emergency number to the phone dialer helper.
            DroidUtilities.OpenPhoneDialer(this, DroidUtilities.EmergencyNumber, this);
        }

        /// <summary>
        /// Navigation-icon handler. It branches on the top back-stack entry; a name that is not an
        /// AppFragments member, including the empty string for an empty stack, does nothing.
        /// </summary>
        public void OnClick(View v)
        {
            if (Enum.TryParse(GetCurrentFragmentName(), out AppFragments appFragment))
            {
                switch (appFragment)
                {
                    // On the details screen the navigation icon has no effect.
                    case (AppFragments.EmergencyInitiatedAlertDetailsFragment):
                        
                        break;
                    case (AppFragments.RejectAlertFragment):
                        // Pushes a fresh details fragment built from the stored details on top of
                        // the reject screen instead of popping it, so the stack grows by one
                        // entry.
                        SupportFragmentManager.BeginTransaction().Replace(Resource.Id.FrmEmergenctContainer, new EmergencyInitiatedAlertDetailsFragment(emergencyDetails)).AddToBackStack(AppFragments.EmergencyInitiatedAlertDetailsFragment.ToString()).CommitAllowingStateLoss();
                        break;
                    case (AppFragments.EmergencyRejectedFragment):
                        // Started through the application context; this activity is not finished
                        // here.
                        DroidUtilities.StartActivity(Android.App.Application.Context, typeof(MainActivity));
                        break;
                    case (AppFragments.ApproveAlertFragment):
                        // Same as the reject case: a new details fragment is pushed over the
                        // approve screen.
                        SupportFragmentManager.BeginTransaction().Replace(Resource.Id.FrmEmergenctContainer, new EmergencyInitiatedAlertDetailsFragment(emergencyDetails)).AddToBackStack(AppFragments.EmergencyInitiatedAlertDetailsFragment.ToString()).CommitAllowingStateLoss();
                        break;
                    default:
                        Android.Util.Log.Debug("Information", "No opetion exist.");
                        break;
                }
            }

        }
        /// <summary>
        /// With one entry or none, finishing replaces popping, so the container is never left empty
        /// by removing its only fragment.
        /// </summary>
        public override void OnBackPressed()
        {
            if (SupportFragmentManager.BackStackEntryCount <= 1)
            {
                Finish();
                return;
            }
            // Pops the top entry first; the switch below reacts to the entry that is now on top.
            base.OnBackPressed();
            if (Enum.TryParse(GetCurrentFragmentName(), out AppFragments appFragment))
            {
                if (RlEmergencyImageMainLayout.IsShown)
                {
                    RlEmergencyImageMainLayout.Visibility = ViewStates.Gone;
                }

                switch (appFragment)
                {
                    case AppFragments.EmergencyInitiatedAlertDetailsFragment:
                        // Makes the details fragment's static MainLayout visible again after
                        // returning to it.
                        EmergencyInitiatedAlertDetailsFragment.MainLayout.Visibility = ViewStates.Visible;
                        // With no fragment from OnCreate, a new one is added; with one whose
                        // response never arrived, its details are requested again.
                        if (emergencyInitiatedAlertDetailsFragment == null)
                        {
                            SupportFragmentManager.BeginTransaction().Replace(Resource.Id.FrmEmergenctContainer, new EmergencyInitiatedAlertDetailsFragment(emergencyDetails)).AddToBackStack(AppFragments.EmergencyInitiatedAlertDetailsFragment.ToString()).CommitAllowingStateLoss();
                        }
                        else if (emergencyInitiatedAlertDetailsFragment?.emergencyInitiatorDetailsResponse == null)
                        {
                            emergencyInitiatedAlertDetailsFragment.GetEmergencyDetails();
                        }
                        break;
                    case (AppFragments.ApproveAlertFragment):
                        // Pops the revealed approve entry and pushes a new ApproveAlertFragment
                        // built from the details fragment's response, GUID and bitmap; plain
                        // Commit is used here, so it throws if state was already saved.
                        SupportFragmentManager.PopBackStack();
                        SupportFragmentManager.BeginTransaction().Replace(Resource.Id.FrmEmergenctContainer, new ApproveAlertFragment(emergencyInitiatedAlertDetailsFragment?.emergencyInitiatorDetailsResponse, emergencyInitiatedAlertDetailsFragment.EmergencyGuid, emergencyInitiatedAlertDetailsFragment.approvalBitmap)).AddToBackStack(AppFragments.ApproveAlertFragment.ToString()).Commit();
                        break;

                    case (AppFragments.RejectAlertFragment):
                        // Replaces the revealed reject entry with a fresh details fragment.
                        SupportFragmentManager.PopBackStack();
                        SupportFragmentManager.BeginTransaction().Replace(Resource.Id.FrmEmergenctContainer, new EmergencyInitiatedAlertDetailsFragment(emergencyDetails)).AddToBackStack(AppFragments.EmergencyInitiatedAlertDetailsFragment.ToString()).CommitAllowingStateLoss();
                        break;
                    case (AppFragments.EmergencyRejectedFragment):
                        DroidUtilities.StartActivity(Android.App.Application.Context, typeof(MainActivity));
                        break;
                    default:
                        Android.Util.Log.Debug("Information", "No opetion exist.");
                        break;
                }
            }
        }
        #endregion

        #region customMethod
        /// <summary>
        /// The argument picks the icon: 1 the enterprise logo, 2 the back arrow, 3 a transparent
        /// color resource; other values only log. Valid only after OnCreate has set the static
        /// toolbar.
        /// </summary>
        public static void SetEmergencyToolbarIcon(int i)
        {
            switch (i)
            {
                case 1:
                    EnterpriseHelper.SetNavigationIcon(toolbarEmergencyApprovalScreen, Android.App.Application.Context, EnterpriseHelper.LogoHeaderDict);
                    break;
                case 2:
                    toolbarEmergencyApprovalScreen.SetNavigationIcon(Resource.Drawable.ic_arrow_back_w_black_24dp);
                    break;
                case 3:
                    toolbarEmergencyApprovalScreen.SetNavigationIcon(Android.Resource.Color.Transparent);
                    break;              
                default:
                    Android.Util.Log.Debug("Information", "No opetion exist.");
                    break;
            }
        }
        private void SetViewTypeFace()
        {
            DroidUtilities.OverrideFontsToAvenir(this, AvenirFontSize.Heavy, ToolbarEmerencyTitle);
            DroidUtilities.OverrideFontsToAvenir(this, AvenirFontSize.Heavy, ToolbarCall911);
            
        }
        /// <summary>
        /// Returns the top entry's name, or an empty string when the stack is empty; the empty
        /// string fails Enum.TryParse, so callers skip their switch.
        /// </summary>
        private string GetCurrentFragmentName()
        {
            int count = SupportFragmentManager.BackStackEntryCount;
            if (count != 0)
            {
                return SupportFragmentManager.GetBackStackEntryAt(count - 1).Name;
            }
            else
            {
                return "";
            }
        }

        #endregion
    }
}
