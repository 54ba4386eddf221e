/*
 * Shows the confirmation screen for an emergency that was reported or approved, inside one of two
 * host activities. The constructor packs the emergency type, an optional emergency id and a host
 * flag into the argument bundle, and OnCreateView reads them back before InitializeControls finds
 * the views and fills them. With an id, GetEmergencyDetails fetches the type and address from the
 * service on a background task and then calls SetEmergencyType on the UI thread; without one, the
 * type passed in is shown directly. SetEmergencyType casts Activity to the host that
 * isCallFromECReported selects, so the fragment must be attached to that activity type.
 */
using System;
using System.Threading.Tasks;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Galdarix.Ble.DataContracts;
using quabeRa.Helper;
using quabeRa.Model;
using quabeRa.Activities;
using Android.App;
using Android.Util;
using Android.Content;
using EmergencyReportApproval = quabeRa.Activities.EmergencyReportApproval;

namespace quabeRa.Fragments
{
    /// <summary>
    /// Two layouts share one screen: the "reported" layout when hosted by EmergencyReportedActivity
    /// and the "approval" layout when hosted by EmergencyReportApproval, chosen by
    /// isCallFromECReported.
    /// </summary>
    public class EmergencyConfirmedFragment : Fragment
    {
        ImageView imgEmergencyType, imgLocation;
        TextView txtAlertHeader, txtAlert, txtBuildingLocation, txtPutPhoneSilent;
        LinearLayout lrPutOnHold;
        /// <summary>
        /// Starts as the value passed in and is overwritten with the server's type when
        /// GetEmergencyDetails succeeds; SetEmergencyType reads it at that point.
        /// </summary>
        EmergencyType emergencyType;
        /// <summary>
        /// Empty or null means no server lookup; otherwise it must parse as a Guid, because
        /// GetEmergencyDetails builds the request id from it.
        /// </summary>
        string ecGuid = string.Empty;
        TextView txtMessage;

        Button btnCall911, btnContinueWithoutCall;
        /// <summary>
        /// True when the host is EmergencyReportedActivity and false when it is
        /// EmergencyReportApproval; it picks the toolbar icon call, the Activity cast and the
        /// wording of the alert text.
        /// </summary>
        bool isCallFromECReported = false;

        /// <summary>
        /// Writes every argument into the Arguments bundle as well as the fields, because a
        /// fragment the framework recreates gets only its bundle back, not these fields.
        /// </summary>
        public EmergencyConfirmedFragment(EmergencyType emergencyType, string ecGuid = null, bool isCallFromECReported = false)
        {
            this.emergencyType = emergencyType;
            this.ecGuid = ecGuid;
            this.isCallFromECReported = isCallFromECReported;
            Bundle args = new Bundle();
            args.PutInt("emergencyType", (int)emergencyType);
            args.PutString("ecGuid", ecGuid);
            args.PutBoolean("isCallFromECReported", isCallFromECReported);
            Arguments = args;
        }

        /// <summary>
        /// The framework uses this constructor when it recreates the fragment; the fields keep
        /// their defaults until OnCreateView restores them from Arguments.
        /// </summary>
        public EmergencyConfirmedFragment()
        {
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Arguments is null only if the parameterless constructor was used without a bundle;
            // then the type stays at its default enum value, ecGuid stays empty and the flag stays
            // false.
            if (Arguments != null)
            {
                // Bundles cannot hold the enum directly, so the constructor stored it as an int
                // and it is cast back here.
                emergencyType = (EmergencyType)Arguments.GetInt("emergencyType");
                ecGuid = Arguments.GetString("ecGuid");
                isCallFromECReported = Arguments.GetBoolean("isCallFromECReported");
            }
            // attachToRoot is false because the fragment manager adds the returned view itself;
            // container only supplies layout parameters.
            View view = inflater.Inflate(Resource.Layout.active_shooter_alert_confirmed_view, container, false);
            InitializeControls(view);
            return view;
        }

        /// <summary>
        /// Order matters: every view is looked up before SetEmergencyType or GetEmergencyDetails
        /// writes to it, and the buttons exist before BindEvent attaches handlers.
        /// </summary>
        private void InitializeControls(View view)
        {
            imgEmergencyType = view.FindViewById<ImageView>(Resource.Id.imgEmergencyType);
            imgLocation = view.FindViewById<ImageView>(Resource.Id.imgLocation);

            txtAlertHeader = view.FindViewById<TextView>(Resource.Id.txtAlertHeader);
            txtAlert = view.FindViewById<TextView>(Resource.Id.txtAlert);
            lrPutOnHold = view.FindViewById<LinearLayout>(Resource.Id.lrPutOnHold);
            txtMessage = view.FindViewById<TextView>(Resource.Id.txtMessage);

            btnCall911 = view.FindViewById<Button>(Resource.Id.btnCall911);


            // Drill mode is read once when the view is built, so a later change of drill state
            // does not re-enable or disable the button until the view is recreated.
            btnCall911.Enabled = !DroidUtilities.CheckForDrillMode();
            if (btnCall911.Enabled)
            {
                btnCall911.SetBackgroundResource(Resource.Drawable.DarkButtonGradientBackground);
            }
            else
            {
                btnCall911.SetBackgroundResource(Resource.Drawable.FaultsButtonBackground);
            }
            btnContinueWithoutCall = view.FindViewById<Button>(Resource.Id.btnContinueWithoutCall);

            txtBuildingLocation = view.FindViewById<TextView>(Resource.Id.txtBuildingLocation);
            txtPutPhoneSilent = view.FindViewById<TextView>(Resource.Id.txtPutPhoneSilent);

            // The label and OpenDialer both use DroidUtilities.EmergencyNumber, so the number
            // shown is the number dialed.
            btnCall911.Text = "Call " + DroidUtilities.EmergencyNumber;

            // Invisible keeps the view's layout space; SetEmergencyType sets the text but does not
            // change this visibility.
            txtMessage.Visibility = ViewStates.Invisible;

            // GetEmergencyDetails is started without awaiting it, so the toolbar icon, click
            // handlers and fonts below are set while the request is still pending, and the
            // type-specific views fill in when the response arrives.
            if (string.IsNullOrEmpty(ecGuid))
            {
                SetEmergencyType();
            }
            else
            {
                GetEmergencyDetails();
            }
            // Which static toolbar setter runs must match the host activity, the same choice that
            // decides the cast inside SetEmergencyType.
            if (isCallFromECReported)
                EmergencyReportedActivity.SetEmergencyToolbarIcon(3);
            else
                EmergencyReportApproval.SetEmergencyToolbarIcon(3);
            // Handlers are attached to the views just inflated, so each OnCreateView call wires a
            // fresh set rather than stacking handlers on old buttons.
            BindEvent();

            SetViewTypeFace();

        }

        private void SetViewTypeFace()
        {
            DroidUtilities.OverrideFonts(Activity, FontNameEnum.Medium, txtAlertHeader);
            DroidUtilities.OverrideFonts(Activity, FontNameEnum.Medium, txtAlert);
            DroidUtilities.OverrideFonts(Activity, FontNameEnum.Light, txtMessage);
            DroidUtilities.OverrideFonts(Activity, FontNameEnum.Medium, txtBuildingLocation);
            DroidUtilities.OverrideFonts(Activity, FontNameEnum.Light, txtPutPhoneSilent);
            DroidUtilities.OverrideFonts(Activity, FontNameEnum.Regular, btnContinueWithoutCall);
            DroidUtilities.OverrideFonts(Activity, FontNameEnum.Regular, btnCall911);
        }

        /// <summary>
        /// Runs two connectivity checks in turn, then posts the request on a background task and
        /// hands the result back to the UI thread; on any early return or failure the screen keeps
        /// its inflated defaults.
        /// </summary>
        private async Task GetEmergencyDetails()
        {
            try
            {
                // Offline: the dialog is hidden and an alert is shown on the UI thread, and the
                // method returns without touching the type-specific views.
                if (!ApplicationStartup.objNetworkHelper.IsNetworkConnected())
                {
                    DroidUtilities.HideCurrentDialog(Activity);
                    Activity.RunOnUiThread(() => { DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.uplodalarm_error), GetString(Resource.String.StrCancel)); });
                    return;
                }
                // Reachability is checked only after the cheaper connectivity check passes, and it
                // is awaited, so the loading dialog below appears only once both checks succeed.
                if (!await ApplicationStartup.objNetworkHelper.IsSiteReachable())
                {
                    DroidUtilities.HideCurrentDialog(Activity);
                    Activity.RunOnUiThread(() => { DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.uplodalarm_error), GetString(Resource.String.StrCancel)); });
                    return;
                }
                // The loading dialog gets a five-second span; it is also hidden explicitly once
                // the request returns.
                DroidUtilities.ShowLoading(Activity, TimeSpan.FromSeconds(5));

                // The service call is synchronous, so StartNew moves it off the UI thread;
                // awaiting the task also brings its exceptions back to the catch below.
                await Task.Factory.StartNew(() =>
                {
                    // new Guid throws FormatException when ecGuid is not a valid Guid; that
                    // exception surfaces through the awaited task into the outer catch, which
                    // hides the dialog.
                    EmergencyInitiatorDetailsRequest request = new EmergencyInitiatorDetailsRequest()
                    { EmergencyId = new Guid(ecGuid) };
                    var response = ServiceHelper.PostEmergencyInitiatorDetails(Android.App.Application.Context, request);
                    // The dialog is hidden whatever the response is, before the success check.
                    DroidUtilities.HideCurrentDialog(Activity);
                    // A null response, a failed response or one with null Data changes nothing on
                    // screen and shows no message.
                    if ((response != null) && (response.IsSuccess))
                    {
                        if (response.Data != null)
                        {
                            // The field is set on the background thread before the UI callback is
                            // queued, so SetEmergencyType, run later on the UI thread, reads the
                            // server's type instead of the one passed in.
                            emergencyType = response.Data.EmergencyType;
                            // Views may only be changed on the UI thread, so all view updates go
                            // through RunOnUiThread.
                            Activity.RunOnUiThread(() =>
                            {
                                try
                                {
                                    // The location icon and address appear only on this server
                                    // path; when no id was given they stay as inflated.
                                    imgLocation.Visibility = ViewStates.Visible;
                                    txtBuildingLocation.Visibility = ViewStates.Visible;
                                    txtBuildingLocation.Text = response.Data.Address;
                                    SetEmergencyType();
                                }
                                catch (Exception ex)
                                {
                                    // The callback runs later on the UI thread, outside the outer
                                    // try, so its exceptions are caught and logged to analytics
                                    // here instead.
                                    DroidUtilities.LogAnalytics("GetEmergencyDetails", ex.Message, LogType.Exception);
                                }
                            });
                        }
                    }
                });

            }
            catch (Exception ex)
            {
                // Hides the dialog again because an exception may come before the hide inside the
                // task, such as the Guid parse failing.
                DroidUtilities.HideCurrentDialog(Activity);
                Log.Debug("EmergencyConfirmedFragment", "--GetEmergencyDetails exception--" + ex.Message);
            }
        }

        private void BindEvent()
        {
            btnCall911.Click += (sender, args) =>
            {
                OpenDialer();
            };
            // Opens ActiveShooterActivity for every emergency type, started from the application
            // context rather than the host activity.
            btnContinueWithoutCall.Click += (sender, args) =>
            {
                DroidUtilities.StartActivity(Android.App.Application.Context, typeof(ActiveShooterActivity));
            };
        }

        private void OpenDialer()
        {
            DroidUtilities.OpenPhoneDialer(Activity, DroidUtilities.EmergencyNumber, Activity);
        }

        /// <summary>
        /// Delegates to the parameterless overload, which reads the isCallFromECReported field.
        /// </summary>
        private void SetEmergencyType(bool isCallFromECReported)
        {
            SetEmergencyType();
        }

        /// <summary>
        /// Fills the icon, alert text, toolbar title and header visibility for the current
        /// emergencyType; it depends on InitializeControls having found the views and on Activity
        /// being the host the flag names.
        /// </summary>
        private void SetEmergencyType()
        {
            // The hold panel is reset first so that only the Shooter case shows it; the default
            // case leaves it invisible and every other view as inflated.
            lrPutOnHold.Visibility = ViewStates.Invisible;
            txtMessage.Text = "You will be taken to the Emergency Mode of the GaldarixPresence app.";
            // Each case sets an icon, picks the alert wording from the flag and sets the host's
            // toolbar title, which drill mode replaces with "DRILL in Progress"; for example, Fire
            // with the flag true and no drill gives "Fire Alert Reported at :" and the title "Fire
            // Alert!".
            switch (emergencyType)
            {
                // Shooter is the only case that makes the hold panel visible, after the reset
                // above hid it.
                case EmergencyType.Shooter: //Active shooter alert
                    imgEmergencyType.SetImageResource(Resource.Drawable.Shooter);
                    txtAlert.Text = isCallFromECReported ? "Active Shooter Alert Reported at :" : "Active Shooter Alert Confirmed at:";
                    lrPutOnHold.Visibility = ViewStates.Visible;
                    if (isCallFromECReported)
                    {
                        // The direct cast throws InvalidCastException if the host is not
                        // EmergencyReportedActivity, so the flag and the host activity must agree.
                        if (DroidUtilities.CheckForDrillMode())
                            ((EmergencyReportedActivity)Activity).ToolbarEmerencyTitle.Text = "DRILL in Progress";
                        else
                            ((EmergencyReportedActivity)Activity).ToolbarEmerencyTitle.Text = "Active Shooter Alert";
                    }
                    else
                    {
                        if (DroidUtilities.CheckForDrillMode())
                            ((EmergencyReportApproval)Activity).ToolbarEmerencyTitle.Text = "DRILL in Progress";
                        else
                            ((EmergencyReportApproval)Activity).ToolbarEmerencyTitle.Text = "Active Shooter Alert";
                        // Only the approval host hides the header; the reported host keeps it as
                        // inflated.
                        txtAlertHeader.Visibility = ViewStates.Gone;
                    }
                    break;


                case EmergencyType.Fire: //Fire alert
                    // Gone, unlike the Invisible reset, also removes the panel's layout space for
                    // every case other than Shooter.
                    lrPutOnHold.Visibility = ViewStates.Gone;
                    imgEmergencyType.SetImageResource(Resource.Drawable.FireAlert);
                    txtAlert.Text = isCallFromECReported ? "Fire Alert Reported at :" : "Fire Alert Confirmed at:";

                    if (isCallFromECReported)
                    {
                        if (DroidUtilities.CheckForDrillMode())
                            ((EmergencyReportedActivity)Activity).ToolbarEmerencyTitle.Text = "DRILL in Progress";
                        else
                            ((EmergencyReportedActivity)Activity).ToolbarEmerencyTitle.Text = "Fire Alert!";
                    }
                    else
                    {
                        if (DroidUtilities.CheckForDrillMode())
                            ((EmergencyReportApproval)Activity).ToolbarEmerencyTitle.Text = "DRILL in Progress";
                        else
                            ((EmergencyReportApproval)Activity).ToolbarEmerencyTitle.Text = "Fire Alert";
                        txtAlertHeader.Visibility = ViewStates.Gone;
                    }
                    break;
                case EmergencyType.EmergencyAlert: //Emergency alert
                    lrPutOnHold.Visibility = ViewStates.Gone;
                    // EmergencyAlert reuses the Fire icon; only its wording and titles differ from
                    // the Fire case.
                    imgEmergencyType.SetImageResource(Resource.Drawable.FireAlert);
                    txtAlert.Text = isCallFromECReported ? "Alert Reported at :" : "Alert Confirmed at:";
                    if (isCallFromECReported)
                    {
                        if (DroidUtilities.CheckForDrillMode())
                            ((EmergencyReportedActivity)Activity).ToolbarEmerencyTitle.Text = "DRILL in Progress";
                        else
                            ((EmergencyReportedActivity)Activity).ToolbarEmerencyTitle.Text = "Alert!";
                    }
                    else
                    {
                        if (DroidUtilities.CheckForDrillMode())
                            ((EmergencyReportApproval)Activity).ToolbarEmerencyTitle.Text = "DRILL in Progress";
                        else
                            ((EmergencyReportApproval)Activity).ToolbarEmerencyTitle.Text = "Alert";
                        txtAlertHeader.Visibility = ViewStates.Gone;
                    }
                    break;
                case EmergencyType.Misc:
                    lrPutOnHold.Visibility = ViewStates.Gone;
                    // Misc uses the same generic icon as NetworkIssue.
                    imgEmergencyType.SetImageResource(Resource.Drawable.outline_emergency_share_white_48);
                    txtAlert.Text = isCallFromECReported ? "Alert Reported at :" : "Alert Confirmed at:";
                    if (isCallFromECReported)
                    {
                        if (DroidUtilities.CheckForDrillMode())
                            ((EmergencyReportedActivity)Activity).ToolbarEmerencyTitle.Text = "DRILL in Progress";
                        else
                            ((EmergencyReportedActivity)Activity).ToolbarEmerencyTitle.Text = "Alert!";
                    }
                    else
                    {
                        // On the approval host, Misc's title is "Report Authorities", while the
                        // reported host shows "Alert!".
                        if (DroidUtilities.CheckForDrillMode())
                            ((EmergencyReportApproval)Activity).ToolbarEmerencyTitle.Text = "DRILL in Progress";
                        else
                            ((EmergencyReportApproval)Activity).ToolbarEmerencyTitle.Text = "Report Authorities";
                        txtAlertHeader.Visibility = ViewStates.Gone;
                    }
                    break;
                case EmergencyType.PowerOutage: //Power outage alert
                    lrPutOnHold.Visibility = ViewStates.Gone;
                    imgEmergencyType.SetImageResource(Resource.Drawable.PowerOutageAlert);
                    // On the approval host, PowerOutage reads "Alert Sent to All at:" rather than
                    // a "Confirmed" phrase.
                    txtAlert.Text = isCallFromECReported ? "PowerOutage alert reported at :" : "Alert Sent to All at:";
                    if (isCallFromECReported)
                    {
                        if (DroidUtilities.CheckForDrillMode())
                            ((EmergencyReportedActivity)Activity).ToolbarEmerencyTitle.Text = "DRILL in Progress";
                        else
                            ((EmergencyReportedActivity)Activity).ToolbarEmerencyTitle.Text = "Power Outage Alert!";
                    }
                    else
                    {
                        if (DroidUtilities.CheckForDrillMode())
                            ((EmergencyReportApproval)Activity).ToolbarEmerencyTitle.Text = "DRILL in Progress";
                        else
                            ((EmergencyReportApproval)Activity).ToolbarEmerencyTitle.Text = "Power Outage Alert";
                        txtAlertHeader.Visibility = ViewStates.Gone;
                    }
                    break;
                // DataCenter is shown to the user as a facility issue in both the icon and the
                // wording.
                case EmergencyType.DataCenter:  //Data center
                    lrPutOnHold.Visibility = ViewStates.Gone;
                    imgEmergencyType.SetImageResource(Resource.Drawable.FacilityIssue);
                    txtAlert.Text = isCallFromECReported ? "Facility alert Reported at :" : "Facility issue Confirmed at:";
                    if (isCallFromECReported)
                    {
                        if (DroidUtilities.CheckForDrillMode())
                            ((EmergencyReportedActivity)Activity).ToolbarEmerencyTitle.Text = "DRILL in Progress";
                        else
                            ((EmergencyReportedActivity)Activity).ToolbarEmerencyTitle.Text = "Facility Issue Alert!";
                    }
                    else
                    {
                        if (DroidUtilities.CheckForDrillMode())
                            ((EmergencyReportApproval)Activity).ToolbarEmerencyTitle.Text = "DRILL in Progress";
                        else
                            ((EmergencyReportApproval)Activity).ToolbarEmerencyTitle.Text = "Facility Issue Alert";
                        txtAlertHeader.Visibility = ViewStates.Gone;
                    }
                    break;

                case EmergencyType.Weather:  //Weather alert
                    lrPutOnHold.Visibility = ViewStates.Gone;
                    imgEmergencyType.SetImageResource(Resource.Drawable.WeatherAlert);
                    txtAlert.Text = isCallFromECReported ? "Weather alert Reported at :" : "Weather alert Confirmed at:";
                    if (isCallFromECReported)
                    {
                        if (DroidUtilities.CheckForDrillMode())
                            ((EmergencyReportedActivity)Activity).ToolbarEmerencyTitle.Text = "DRILL in Progress";
                        else
                            ((EmergencyReportedActivity)Activity).ToolbarEmerencyTitle.Text = "Weather alert!";
                    }
                    else
                    {
                        if (DroidUtilities.CheckForDrillMode())
                            ((EmergencyReportApproval)Activity).ToolbarEmerencyTitle.Text = "DRILL in Progress";
                        else
                            ((EmergencyReportApproval)Activity).ToolbarEmerencyTitle.Text = "Weather alert";
                        txtAlertHeader.Visibility = ViewStates.Gone;
                    }
                    break;
                case EmergencyType.SuspiciousActivity:  //Suspicious activity alert
                    lrPutOnHold.Visibility = ViewStates.Gone;
                    imgEmergencyType.SetImageResource(Resource.Drawable.SuspiciousActivity);
                    txtAlert.Text = isCallFromECReported ? "Suspicious activity alert Reported at :" : "Suspicious activity alert Confirmed at:";
                    if (isCallFromECReported)
                    {
                        if (DroidUtilities.CheckForDrillMode())
                            ((EmergencyReportedActivity)Activity).ToolbarEmerencyTitle.Text = "DRILL in Progress";
                        else
                            ((EmergencyReportedActivity)Activity).ToolbarEmerencyTitle.Text = "Suspicious activity alert!";
                    }
                    else
                    {
                        if (DroidUtilities.CheckForDrillMode())
                            ((EmergencyReportApproval)Activity).ToolbarEmerencyTitle.Text = "DRILL in Progress";
                        else
                            ((EmergencyReportApproval)Activity).ToolbarEmerencyTitle.Text = "Suspicious activity alert";
                        txtAlertHeader.Visibility = ViewStates.Gone;
                    }
                    break;
                case EmergencyType.SuspiciousPackage:  //Suspicious package alert
                    lrPutOnHold.Visibility = ViewStates.Gone;
                    imgEmergencyType.SetImageResource(Resource.Drawable.SuspiciousPackage);
                    txtAlert.Text = isCallFromECReported ? "Suspicious package alert Reported at :" : "Suspicious package alert Confirmed at:";
                    if (isCallFromECReported)
                    {
                        if (DroidUtilities.CheckForDrillMode())
                            ((EmergencyReportedActivity)Activity).ToolbarEmerencyTitle.Text = "DRILL in Progress";
                        else
                            ((EmergencyReportedActivity)Activity).ToolbarEmerencyTitle.Text = "Suspicious package alert!";
                    }
                    else
                    {
                        if (DroidUtilities.CheckForDrillMode())
                            ((EmergencyReportApproval)Activity).ToolbarEmerencyTitle.Text = "DRILL in Progress";
                        else
                            ((EmergencyReportApproval)Activity).ToolbarEmerencyTitle.Text = "Suspicious package alert";
                        txtAlertHeader.Visibility = ViewStates.Gone;
                    }
                    break;

                case EmergencyType.NetworkIssue:
                    lrPutOnHold.Visibility = ViewStates.Gone;
                    imgEmergencyType.SetImageResource(Resource.Drawable.outline_emergency_share_white_48);
                    txtAlert.Text = isCallFromECReported ? "Network outage alert Reported at :" : "Network outage alert Confirmed at:";
                    if (isCallFromECReported)
                    {
                        if (DroidUtilities.CheckForDrillMode())
                            ((EmergencyReportedActivity)Activity).ToolbarEmerencyTitle.Text = "DRILL in Progress";
                        else
                            ((EmergencyReportedActivity)Activity).ToolbarEmerencyTitle.Text = "Network outage alert!";
                    }
                    else
                    {
                        if (DroidUtilities.CheckForDrillMode())
                            ((EmergencyReportApproval)Activity).ToolbarEmerencyTitle.Text = "DRILL in Progress";
                        else
                            ((EmergencyReportApproval)Activity).ToolbarEmerencyTitle.Text = "Network outage alert";
                        txtAlertHeader.Visibility = ViewStates.Gone;
                    }
                    break;

                // A type with no case leaves the icon, alert text, header and toolbar title as
                // they were; only the hold-panel reset and the message text above take effect.
                default:
                    break;
            }
        }
    }
}
