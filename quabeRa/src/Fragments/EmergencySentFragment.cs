/*
 * Confirms a sent emergency report. The report type reaches the fragment through its constructor
 * and is kept in the Arguments bundle, and OnCreate reads it back. OnCreateView then reads the
 * stored EmergencyDetails and BuildingLocations from the "MkMobileStorage" group, finds the
 * controls, and sets the title and icon for the type. It wires both buttons and finally calls the
 * emergency helper's approve and resolve methods. The Continue button's target depends on the
 * status captured when the view was built. The host must be an EmergencyActivity, because several
 * steps cast Activity to it.
 */
using Android.OS;
using Android.Widget;
using System;
using Application = Android.App.Application;
using AndroidX.Fragment.App;
using quabeRa.Helper;
using quabeRa.Model;
using Galdarix.Ble.DataContracts;
using quabeRa.Activities;
using PerpetualEngine.Storage;
using System.Collections.Generic;

namespace quabeRa.Fragments
{
    /// <summary>
    /// Confirms that an emergency report was sent. It shows the site address and offers to dial or
    /// to continue. Drills disable the call button.
    /// </summary>
    public class EmergencySentFragment : AndroidX.Fragment.App.Fragment
    {
        Button _btnContinueWithoutCalling;
        Button _btnCall911;
        TextView _txtAlertSent;
        TextView _txtAppropriateAction;
        TextView _txtLocationShare;
        TextView _txtLocation;
        TextView txtOr;
        RelativeLayout rLayoutMain;
        string ecGuid;
        bool IsIcApprovalRequired;
        bool IsEmergencyInitiated;
        /// <summary>
        /// Holds the EmergencyStatus member name captured in OnCreateView, or null when nothing was
        /// stored. It is read only by the Continue handler.
        /// </summary>
        string emergencyStatus;
        List<BuildingLocations> buildingLocations;
        ImageView imgViewAlert;
        /// <summary>
        /// This is the type handed to the constructor. It picks the title and icon, not the type
        /// held in storage.
        /// </summary>
        EmergencyType et;
        /// <summary>
        /// Restores et from the bundle, so a fragment rebuilt by the framework through the
        /// parameterless constructor still shows the right title and icon.
        /// </summary>
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // A fragment created without arguments, or with a bundle lacking the key, keeps et at
            // its default value instead of throwing.
            if (Arguments != null && Arguments.ContainsKey("EmergencyType"))
            {
                et = (EmergencyType)Arguments.GetInt("EmergencyType");
            }
        }
        /// <summary>
        /// Android fragments need a public parameterless constructor so the framework can recreate
        /// them. Such an instance relies on Arguments for its type.
        /// </summary>
        public EmergencySentFragment()
        {
        }
        /// <summary>
        /// The type is stored twice: in the field for the current instance and in the bundle, which
        /// survives recreation. For example, passing Fire puts (int)Fire under "EmergencyType", and
        /// OnCreate casts that number back to Fire.
        /// </summary>
        public EmergencySentFragment(EmergencyType _et)
        {
            et = _et;
            var args = new Bundle();
            args.PutInt("EmergencyType", (int)_et);
            Arguments = args;
        }

        /// <summary>
        /// Sets the toolbar title and icon per type, with the drill title overriding the type name.
        /// Types not listed here, including None and ShootingOrStabbing, keep the layout defaults.
        /// </summary>
        private void SetToolbarEmergencyTitle(EmergencyType emergencyType)
        {
            // The heading is set before the switch, so it changes even for types that have no case
            // below.
            _txtAlertSent.Text = @"Emergency Reported";
            // Every case repeats the same drill check, so in a drill only the title changes while
            // the icon still follows the type. For example, Weather during a drill gives the title
            // "DRILL in Progress" with the weather icon. Each cast to EmergencyActivity throws
            // InvalidCastException under any other host.
            switch (emergencyType)
            {
                case EmergencyType.Fire:
                    {
                        if (DroidUtilities.CheckForDrillMode())
                        {
                           ((EmergencyActivity)Activity).ToolbarEmerencyTitle.Text= "DRILL in Progress";
                        }
                        else
                        {
                            ((EmergencyActivity)Activity).ToolbarEmerencyTitle.Text = "Fire Alert";
                        }
                        imgViewAlert.SetImageResource(Resource.Drawable.fire);

                        break;
                    }
                case EmergencyType.PowerOutage:
                    {
                        if (DroidUtilities.CheckForDrillMode())
                        {
                            ((EmergencyActivity)Activity).ToolbarEmerencyTitle.Text = "DRILL in Progress";
                        }
                        else
                        {
                            ((EmergencyActivity)Activity).ToolbarEmerencyTitle.Text = "Power Outage";
                        }
                        // PowerOutage shows the network-outage drawable, and no separate power
                        // image is used here.
                        imgViewAlert.SetImageResource(Resource.Drawable.network_outage);

                        break;
                    }
                case EmergencyType.FacilityIssue:
                    {
                        if (DroidUtilities.CheckForDrillMode())
                        {
                            ((EmergencyActivity)Activity).ToolbarEmerencyTitle.Text = "DRILL in Progress";
                        }
                        else
                        {
                            ((EmergencyActivity)Activity).ToolbarEmerencyTitle.Text = "Facility Issue";
                        }
                        imgViewAlert.SetImageResource(Resource.Drawable.facility);

                        break;
                    }
                case EmergencyType.NetworkOutage:
                    {
                        if (DroidUtilities.CheckForDrillMode())
                        {
                            ((EmergencyActivity)Activity).ToolbarEmerencyTitle.Text = "DRILL in Progress";
                        }
                        else
                        {
                            ((EmergencyActivity)Activity).ToolbarEmerencyTitle.Text = "Network Outage";
                        }
                        imgViewAlert.SetImageResource(Resource.Drawable.network_outage);

                        break;
                    }
                case EmergencyType.Weather:
                    {
                        if (DroidUtilities.CheckForDrillMode())
                        {
                            ((EmergencyActivity)Activity).ToolbarEmerencyTitle.Text = "DRILL in Progress";
                        }
                        else
                        {
                            ((EmergencyActivity)Activity).ToolbarEmerencyTitle.Text = "Weather Alert";
                        }
                        imgViewAlert.SetImageResource(Resource.Drawable.weather);

                        break;
                    }
                case EmergencyType.Suspicious:
                    {
                        if (DroidUtilities.CheckForDrillMode())
                        {
                            ((EmergencyActivity)Activity).ToolbarEmerencyTitle.Text = "DRILL in Progress";
                        }
                        else
                        {
                            ((EmergencyActivity)Activity).ToolbarEmerencyTitle.Text = "Suspicious Activity";
                        }
                        imgViewAlert.SetImageResource(Resource.Drawable.suspecious_specific);

                        break;
                    }
                case EmergencyType.SuspiciousPackage:
                    {
                        if (DroidUtilities.CheckForDrillMode())
                        {
                            ((EmergencyActivity)Activity).ToolbarEmerencyTitle.Text = "DRILL in Progress";
                        }
                        else
                        {
                            ((EmergencyActivity)Activity).ToolbarEmerencyTitle.Text = "Suspicious Package";
                        }
                        imgViewAlert.SetImageResource(Resource.Drawable.suspecious_specific_package);

                        break;
                    }
                case EmergencyType.LockDown:
                    {
                        if (DroidUtilities.CheckForDrillMode())
                        {
                            ((EmergencyActivity)Activity).ToolbarEmerencyTitle.Text = "DRILL in Progress";
                        }
                        else
                        {
                            ((EmergencyActivity)Activity).ToolbarEmerencyTitle.Text = "Report Authorities";
                        }
                        // LockDown shows the generic rejectalert drawable, not an icon of its own.
                        imgViewAlert.SetImageResource(Resource.Drawable.rejectalert);

                        break;
                    }
            }
        }

        /// <summary>
        /// Order matters here. The controls are found before SetToolbarEmergencyTitle and
        /// SetViewTypeFace run, because both use those fields and would fail on null references if
        /// called earlier.
        /// </summary>
        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.emergency_sent, container, false);
            ((EmergencyActivity)Activity).ToolbarCall911.Text = "";
            EmergencyActivity.SetEmergencyToolbarIcon(3);
            // The context is set before the EditGroup calls below, which read from the same
            // storage group.
            SimpleStorage.SetContext(Android.App.Application.Context);
            // May return null when no emergency was stored. The block below handles that case.
            var emergencyDetails = SimpleStorage.EditGroup("MkMobileStorage").Get<EmergencyDetails>("EmergencyDetails");
            // With nothing stored, ecGuid and emergencyStatus stay null and the two flags stay
            // false. Continue then always goes to MainActivity.
            if (emergencyDetails != null)
            {
                ecGuid = emergencyDetails.EcGuid;
                IsIcApprovalRequired = emergencyDetails.IsIcApprovalRequired;
                // The status is kept as the enum's name so the click handler can compare it with
                // InProgress.ToString().
                emergencyStatus = ((EmergencyStatus)emergencyDetails.EmergencyStatus).ToString();
                IsEmergencyInitiated = emergencyDetails.IsEmergencyInitiated;
            }
            rLayoutMain = view.FindViewById<RelativeLayout>(Resource.Id.r_layout_main_emergancy_sent);
            // The main layout's background is chosen through EnterpriseHelper from its
            // light-background table.
            EnterpriseHelper.SetBackgroundResource(rLayoutMain, Activity, EnterpriseHelper.LightBGDict);
            _btnContinueWithoutCalling = view.FindViewById<Button>(Resource.Id.button_continuewithout_calling);
            _btnCall911 = view.FindViewById<Button>(Resource.Id.button_onalert_call);
            _txtAlertSent = view.FindViewById<TextView>(Resource.Id.txtview_emergency_sent);
            _txtAppropriateAction = view.FindViewById<TextView>(Resource.Id.textview_appropriate_action);
            _txtLocationShare = view.FindViewById<TextView>(Resource.Id.textview_emergency_view_locationshare);
            _txtLocation = view.FindViewById<TextView>(Resource.Id.textview_emergency_view_location);
            txtOr = view.FindViewById<TextView>(Resource.Id.textview_emergency_sent_or);
            imgViewAlert = view.FindViewById<ImageView>(Resource.Id.imageview_emergency_sent_alert);
            // Read from the same group as EmergencyDetails. It is passed on even when null, and
            // GetBuildingAddress receives it unchanged.
            buildingLocations = SimpleStorage.EditGroup("MkMobileStorage").Get<List<BuildingLocations>>("BuildingLocations");
            // The address is looked up by DroidUtilities.BuildingIdForEmergency among the stored
            // building locations. The list may be null when none were stored.
            _txtLocation.Text = DroidUtilities.GetBuildingAddress(buildingLocations, DroidUtilities.BuildingIdForEmergency);
            // Must run after _txtAlertSent and imgViewAlert are found. It uses the constructor's
            // type, not anything read from storage.
            SetToolbarEmergencyTitle(et);
            // Handlers are added every time the view is created. A recreated view gets new
            // buttons, so clicks are not doubled.
            _btnContinueWithoutCalling.Click += _btnContinueWithoutCalling_Click;
            // The label and the click handler both use DroidUtilities.EmergencyNumber, so the
            // number shown is the number dialed.
            _btnCall911.Text = $"Call {DroidUtilities.EmergencyNumber}";
            // Drill mode is checked once, when the view is built. A drill that starts or ends
            // while this view is shown does not re-enable or disable the button.
            _btnCall911.Enabled = !DroidUtilities.CheckForDrillMode();
            if (_btnCall911.Enabled)
            {
                _btnCall911.SetBackgroundResource(Resource.Drawable.blue_rounded_btn);
            }
            else
            {
                _btnCall911.SetBackgroundResource(Resource.Drawable.drill_rounded_btn);
            }
            _btnCall911.Click += _btnCall911_Click;
            SetViewTypeFace();
            // These run every time this view is built, after the controls are set up.
            ApplicationStartup.objEmergencyHelper.ApproveEmergencyForCH();
            ApplicationStartup.objEmergencyHelper.ResolveEmergencyForCH();
            return view;
        }

        /// <summary>
        /// Android does not raise Click on a disabled button, so this only dials outside drill
        /// mode. Activity is passed both as the context and as the last argument.
        /// </summary>
        private void _btnCall911_Click(object sender, System.EventArgs e)
        {
            DroidUtilities.OpenPhoneDialer(Activity, DroidUtilities.EmergencyNumber, Activity);
        }

        /// <summary>
        /// Uses the status captured in OnCreateView rather than reading storage again. A status
        /// change after the view was built does not affect where Continue leads until the view is
        /// recreated.
        /// </summary>
        private void _btnContinueWithoutCalling_Click(object sender, System.EventArgs e)
        {
            // An emergency that is in progress sends the user on to the active-emergency screen.
            // Every other status, including a missing one, goes home.
            if (emergencyStatus == EmergencyStatus.InProgress.ToString())
            {
                DroidUtilities.StartActivity(Activity, typeof(ActiveShooterActivity));
            }
            else
            {
                DroidUtilities.StartActivity(Activity, typeof(MainActivity));
            }
        }
        /// <summary>
        /// Uses Activity as the font context. It covers the text views and both buttons, but not
        /// the toolbar title.
        /// </summary>
        private void SetViewTypeFace()
        {
            DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Heavy, _txtAlertSent);
            DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Medium, _txtAppropriateAction);
            DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Medium, _txtLocationShare);
            DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Heavy, _txtLocation);
            DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Heavy, _btnContinueWithoutCalling);
            DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Heavy, _btnCall911);
            DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Heavy, txtOr);
        }
    }
}
