/*
 * Shows the screen that follows a sent active shooter alert, with the building address, a button
 * to dial the emergency number and a button to move on. OnCreateView copies the stored
 * EmergencyDetails record into fields. The status string captured there sets the second button's
 * label, and its click handler uses the same string to choose the next activity. Drill mode
 * disables dialing on the call button and blanks the toolbar call button, which is hidden outside
 * drills.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;
using quabeRa.Activities;
using quabeRa.Adapters;
using quabeRa.Helper;
using quabeRa.Model;
using PerpetualEngine.Storage;
using Square.Picasso;
using Galdarix.Ble.DataContracts;

namespace quabeRa.Fragments
{
    /// <summary>
    /// As Alert Initiated Fragment Class
    /// </summary>
    public class ASAlertInitiatedFragment : AndroidX.Fragment.App.Fragment
    {
        //Variable declaration
        private Button _btnCall911, _btnContinueWithoutCalling;
        private ImageView _imgLocation;
        private TextView _txtLocation, _txtAsAlert, _txtAlertInitiated, _txtPutPhoneSilent, _txtRememberDrill;
        private RelativeLayout rLayoutMain;
        /// <summary>
        /// emergencyStatus holds the enum member name as a string. It stays null when no record is
        /// stored, so neither status comparison below matches.
        /// </summary>
        private string ecGuid, emergencyStatus;
        private bool IsIcApprovalRequired;
        /// <summary>
        /// Used only to look up the address shown in _txtLocation.
        /// </summary>
        private List<BuildingLocations> buildingLocations;
        private bool IsEmergencyInitiated;

        /// <summary>
        /// On Create View.
        /// </summary>
        /// <param name="inflater"></param>
        /// <param name="container"></param>
        /// <param name="savedInstanceState"></param>
        /// <returns></returns>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.asalertinitiated_layout, container, false);
            if (DroidUtilities.CheckForDrillMode())
            {
                ((EmergencyActivity)Activity).ToolbarEmerencyTitle.Text = "DRILL in Progress";
                ((EmergencyActivity)Activity).ToolbarCall911.Text = "";
                ((EmergencyActivity)Activity).ToolbarCall911.Enabled = false;
            }
            else
            {
                ((EmergencyActivity)Activity).ToolbarEmerencyTitle.Text = "Active Shooter Alert";
                ((EmergencyActivity)Activity).ToolbarCall911.Visibility = ViewStates.Gone;
            }

            EmergencyActivity.SetEmergencyToolbarIcon(3);
            SimpleStorage.SetContext(Android.App.Application.Context);
            EmergencyDetails emergencModel = SimpleStorage.EditGroup("MkMobileStorage").Get<EmergencyDetails>("EmergencyDetails", null);
            if (emergencModel != null)
            {
                ecGuid = emergencModel.EcGuid;
                IsIcApprovalRequired = emergencModel.IsIcApprovalRequired;
                // Casting the stored int to EmergencyStatus and calling ToString gives the member
                // name, for example "Created". An int with no named member gives its digits
                // instead.
                emergencyStatus = ((EmergencyStatus)emergencModel.EmergencyStatus).ToString();
                IsEmergencyInitiated = emergencModel.IsEmergencyInitiated;
            }
            buildingLocations = SimpleStorage.EditGroup("MkMobileStorage").Get<List<BuildingLocations>>("BuildingLocations");
            rLayoutMain = view.FindViewById<RelativeLayout>(Resource.Id.rLayoutMain);
            EnterpriseHelper.SetBackgroundResource(rLayoutMain, Activity, EnterpriseHelper.LightBGDict);
            _btnCall911 = view.FindViewById<Button>(Resource.Id.btnCall911);

            // The enabled state also chooses the background, so a drill gets the white, disabled
            // look.
            _btnCall911.Enabled = !DroidUtilities.CheckForDrillMode();
            if (_btnCall911.Enabled)
            {
                _btnCall911.SetBackgroundResource(Resource.Drawable.signout_button_back);
            }
            else
            {
                _btnCall911.SetBackgroundResource(Resource.Drawable.white_button_back);
            }
            _btnContinueWithoutCalling = view.FindViewById<Button>(Resource.Id.btnContinueWithoutCalling);
            _txtAsAlert = view.FindViewById<TextView>(Resource.Id.txtAsAlert);
            _txtAlertInitiated = view.FindViewById<TextView>(Resource.Id.txtAlertInitiated);
            _txtPutPhoneSilent = view.FindViewById<TextView>(Resource.Id.txtPutPhoneSilent);
            _txtRememberDrill = view.FindViewById<TextView>(Resource.Id.txtRememberDrill);
            _imgLocation = view.FindViewById<ImageView>(Resource.Id.imgLocation);
            _txtLocation = view.FindViewById<TextView>(Resource.Id.txtLocation);
            // Looks up the address for DroidUtilities.BuildingIdForEmergency, the same id the
            // alert request was sent with.
            _txtLocation.Text = DroidUtilities.GetBuildingAddress(buildingLocations, DroidUtilities.BuildingIdForEmergency);
            _btnCall911.Text = "Call " + DroidUtilities.EmergencyNumber;
            _btnCall911.Click += _btnCall911_Click;
            _btnContinueWithoutCalling.Click += _btnContinueWithoutCalling_Click;
            // Invisible rather than Gone, so the drill reminder still takes up its space in the
            // layout.
            _txtRememberDrill.Visibility = ViewStates.Invisible;
            // For example, Created gives "Done", while Initiated, any other status or no stored
            // record gives "Live Updates".
            if (emergencyStatus == EmergencyStatus.Created.ToString())
            {
                _btnContinueWithoutCalling.Text = "Done";
            }
            else
            {
                _btnContinueWithoutCalling.Text = "Live Updates";
            }

            SetViewTypeFace();
            return view;
        }

        private void _btnContinueWithoutCalling_Click(object sender, EventArgs e)
        {
            // Only Initiated opens ActiveShooterActivity. Every other status, including a missing
            // record, returns to MainActivity.
            if (emergencyStatus == EmergencyStatus.Initiated.ToString())
            {
                DroidUtilities.StartActivity(Activity, typeof(ActiveShooterActivity));
            }
            else
            {
                DroidUtilities.StartActivity(Activity, typeof(MainActivity));
            }
        }

        private void _btnCall911_Click(object sender, EventArgs e)
        {
            // Reachable only outside drill mode, because the button is disabled during a drill.
            DroidUtilities.OpenPhoneDialer(Activity, DroidUtilities.EmergencyNumber, Activity);
        }

        /// <summary>
        /// Setting Fonts to Layout.
        /// </summary>
        private void SetViewTypeFace()
        {
            DroidUtilities.OverrideFonts(Activity, FontNameEnum.Medium, _txtLocation);
            DroidUtilities.OverrideFonts(Activity, FontNameEnum.Medium, _txtAsAlert);
            DroidUtilities.OverrideFonts(Activity, FontNameEnum.Medium, _txtAlertInitiated);
            DroidUtilities.OverrideFonts(Activity, FontNameEnum.Regular, _txtPutPhoneSilent);
            DroidUtilities.OverrideFonts(Activity, FontNameEnum.Light, _txtRememberDrill);
            DroidUtilities.OverrideFonts(Activity, FontNameEnum.Regular, _btnCall911);
            DroidUtilities.OverrideFonts(Activity, FontNameEnum.Regular, _btnContinueWithoutCalling);
        }
    }
}
