/*
 * Shows the person who sent an emergency report that it was rejected, with an icon and message
 * picked by the report's emergency type. Creating the view finds the controls, sets up the call
 * button for drill mode, fills the content, wires the buttons and sets fonts. When the constructor
 * supplies a known type, the content is filled at once. When the type is None, it is first fetched
 * from the server by emergency id on a background task, and the content is then filled on the UI
 * thread. The host activity must be EmergencyRejected, because this code writes its toolbar title.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System;
using System.Threading.Tasks;
using AndroidX.Fragment.App;
using quabeRa.Helper;
using quabeRa.Model;
using Application = Android.App.Application;
using Galdarix.Ble.DataContracts;
using quabeRa.Activities;
using Android.Util;

namespace quabeRa.Fragments
{
    public class EmergencyRejectedFragment : AndroidX.Fragment.App.Fragment
    {
        ImageView imgEmergencyType;
        TextView txtMessage;
        TextView txtAlert;
        /// <summary>
        /// Emergency id as text; GetEmergencyDetails parses it with new Guid, so it must hold a
        /// valid GUID whenever the type has to be fetched.
        /// </summary>
        string ecGuid = string.Empty;
        /// <summary>
        /// Chooses the icon and message in SetEmergencyType; None makes InitializeControls ask the
        /// server for the type instead of filling the content directly.
        /// </summary>
        EmergencyType emergencyType;
        Button btnCall911;
        Button btnDone;
        EmergencyDetails emcDetails;
        /// <summary>
        /// Parameterless constructor stores no details, leaving ecGuid empty and emergencyType at
        /// the enum's default value.
        /// </summary>
        public EmergencyRejectedFragment() { }
        /// <summary>
        /// Keeps the details and copies out the id and type that InitializeControls and
        /// GetEmergencyDetails rely on.
        /// </summary>
        public EmergencyRejectedFragment(EmergencyDetails emergencyDetails)
        {
            emcDetails = emergencyDetails;
            ecGuid = emergencyDetails?.EcGuid;
            emergencyType = (EmergencyType)emergencyDetails.EmergencyType;
        }

        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.emergency_rejected, container, false);
            InitializeControls(view);
            return view;
        }
        private void InitializeControls(View view)
        {
            imgEmergencyType = view.FindViewById<ImageView>(Resource.Id.image_reject_emergencytype);
            txtMessage = view.FindViewById<TextView>(Resource.Id.txtview_emergency_rejectmsg);
            txtMessage.SetRawInputType(Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextVariationVisiblePassword);
            btnCall911 = view.FindViewById<Button>(Resource.Id.button_emergency_rejected_call);
            // The call button is disabled while drill mode is on, and the background chosen below
            // follows that state: red when it can be pressed, the drill style otherwise.
            btnCall911.Enabled = !DroidUtilities.CheckForDrillMode();
            if (btnCall911.Enabled)
            {
                btnCall911.SetBackgroundResource(Resource.Drawable.red_rounded_btn);
            }
            else
            {
                btnCall911.SetBackgroundResource(Resource.Drawable.drill_rounded_btn);
            }

            btnDone = view.FindViewById<Button>(Resource.Id.button_emergency_rejected_done);
            txtAlert = view.FindViewById<TextView>(Resource.Id.txtview_emergency_alert);
            // The label follows the configured number, for example "Call 911" when EmergencyNumber
            // is 911.
            btnCall911.Text =$"Call {DroidUtilities.EmergencyNumber}";
            // A None type means the details carried no usable type, so it is looked up; the call
            // is not awaited, so the toolbar, events and fonts below are set while the lookup is
            // still running.
            if (emergencyType == EmergencyType.None)
            {
                GetEmergencyDetails();
            }
            else
            {
                SetEmergencyType();
            }
            EmergencyRejected.SetEmergencyToolbarIcon(3);
            BindEvent();
            SetViewTypeFace();
        }
        private void SetViewTypeFace()
        {
            DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Heavy, txtAlert);
            DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Medium, txtMessage);
            DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Heavy, btnCall911);
            DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Heavy, btnDone);
            // Casts the host to EmergencyRejected; any other host type throws InvalidCastException
            // here, which this method does not catch.
            DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Heavy, ((EmergencyRejected)Activity).ToolbarEmerencyTitle);

        }
        /// <summary>
        /// Checks connectivity first, then whether the site is reachable. If either check fails, it
        /// hides any dialog, shows a network alert on the UI thread and returns, leaving the icon
        /// and message unset by this code. Otherwise it shows a loading indicator and sends the
        /// request on a pool thread.
        /// </summary>
        private async Task GetEmergencyDetails()
        {
            try
            {
                if (!ApplicationStartup.objNetworkHelper.IsNetworkConnected())
                {
                    DroidUtilities.HideCurrentDialog(Activity);
                    Activity.RunOnUiThread(() =>
                    {
                        DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.txt_error_occured), GetString(Resource.String.txt_network_details));
                    });
                    return;
                }
                var isReachable = await ApplicationStartup.objNetworkHelper.IsSiteReachable();
                if (!isReachable)
                {
                    DroidUtilities.HideCurrentDialog(Activity);
                    Activity.RunOnUiThread(() =>
                    {
                        DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.txt_error_occured), GetString(Resource.String.txt_network_details));
                    });
                    return;
                }

                // ShowLoading is given a five-second span; the dialog is also hidden explicitly as
                // soon as the response arrives.
                DroidUtilities.ShowLoading(Activity, TimeSpan.FromSeconds(5), null);

                await Task.Factory.StartNew(() =>
                {
                    // new Guid throws on a null or malformed ecGuid; the exception surfaces at the
                    // await and is handled by the catch below.
                    var serviceRequest = new EmergencyInitiatorDetailsRequest
                    {
                        EmergencyId = new Guid(ecGuid),
                    };
                    var response = ServiceHelper.PostEmergencyInitiatorDetails(Application.Context, serviceRequest);
                    // Hidden right after the call returns, whatever the outcome of the response.
                    DroidUtilities.HideCurrentDialog(Activity);
                    // Only a successful response that carries data updates the type; any other
                    // result leaves the screen without a type-specific icon or message.
                    if (response != null && response.IsSuccess && response.Data != null)
                    {
                        emergencyType = response.Data.EmergencyType;
                        // Views may only be changed on the UI thread, so filling the content is
                        // posted there from this pool thread.
                        Activity.RunOnUiThread(() =>
                        {
                            SetEmergencyType();
                        });
                    }

                });
            }
            catch (Exception ex)
            {
                // Any failure, including the Guid parse or the service call, hides the dialog and
                // is only logged; the user sees no alert.
                DroidUtilities.HideCurrentDialog(Activity);
                Log.Debug("EmergencyRejectedFragment", "--GetEmergencyDetails exception--" + ex.Message);
            }
        }
        private void BindEvent()
        {
            btnCall911.Click += (s, e) =>
            {
                OpenDialer();
            };
            btnDone.Click += (s, e) =>
            {
                // Starts the main activity through the application context rather than the host
                // activity.
                DroidUtilities.StartActivity(Application.Context, typeof(MainActivity));
            };
        }
        private void OpenDialer()
        {
            DroidUtilities.OpenPhoneDialer(Application.Context, DroidUtilities.EmergencyNumber,Activity);
        }

        /// <summary>
        /// Sets the toolbar title by drill mode, the fixed headline, and an icon and message for
        /// each listed type. A type with no case leaves the image and message unchanged.
        /// Exceptions, such as a failed cast of the host, are reported through LogAnalytics instead
        /// of being thrown.
        /// </summary>
        private void SetEmergencyType()
        {
            try
            {
                if (DroidUtilities.CheckForDrillMode())
                {
                    ((EmergencyRejected)Activity).ToolbarEmerencyTitle.Text = @"DRILL in Progress";
                }
                else
                {
                    ((EmergencyRejected)Activity).ToolbarEmerencyTitle.Text = @"Alert!";
                }
                txtAlert.Text = String.Format("Report Rejected");
                switch (emergencyType)
                {
                    case EmergencyType.ShootingOrStabbing:
                        {
                            imgEmergencyType.SetImageResource(Resource.Drawable.activeshooter);
                            txtMessage.Text = String.Format("The Incident Commander has rejected the {0} sent by you.", "Active Shooter");
                            break;
                        }
                    case EmergencyType.Fire:
                        {
                            imgEmergencyType.SetImageResource(Resource.Drawable.fire);
                            txtMessage.Text = String.Format("The Incident Commander has rejected the {0} sent by you.", "Fire");
                            break;
                        }
                    case EmergencyType.None:
                        {
                            imgEmergencyType.SetImageResource(Resource.Drawable.rejectalert);
                            txtMessage.Text = String.Format("The Incident Commander has rejected the {0} sent by you.", "Alert");
                            break;
                        }
                    case EmergencyType.LockDown:
                    {
                        imgEmergencyType.SetImageResource(Resource.Drawable.rejectalert);
                        // Lock-down uses a general message instead of naming the type in the
                        // sentence.
                        txtMessage.Text = "The Incident Commander has rejected your emergency report.";
                        break;
                    }
                    case EmergencyType.PowerOutage:
                        {
                            imgEmergencyType.SetImageResource(Resource.Drawable.poweroutage);
                            txtMessage.Text = String.Format("The Incident Commander has rejected the {0} sent by you.", "Power Outage");
                            break;
                        }
                    case EmergencyType.Weather:
                        {
                            imgEmergencyType.SetImageResource(Resource.Drawable.weather);
                            txtMessage.Text = String.Format("The Incident Commander has rejected the {0} sent by you.", "Weather");
                            break;
                        }
                    case EmergencyType.NetworkOutage:
                        {
                            imgEmergencyType.SetImageResource(Resource.Drawable.network_outage);
                            txtMessage.Text = String.Format("The Incident Commander has rejected the {0} sent by you.", "Network/Email Outage");
                            break;
                        }
                    //suspicious
                    case EmergencyType.Suspicious:
                        {
                            imgEmergencyType.SetImageResource(Resource.Drawable.suspecious_specific);
                            txtMessage.Text = String.Format("The Incident Commander has rejected the {0} sent by you.", "Suspicious Activity");
                            break;
                        }
                    //suspicious package
                    case EmergencyType.SuspiciousPackage:
                        {
                            imgEmergencyType.SetImageResource(Resource.Drawable.suspecious_specific_package);
                            txtMessage.Text = String.Format("The Incident Commander has rejected the {0} sent by you.", "Suspicious Package");
                            break;
                        }
                        case EmergencyType.FacilityIssue:
                        {
                            imgEmergencyType.SetImageResource(Resource.Drawable.facility);
                            txtMessage.Text = String.Format("The Incident Commander has rejected the {0} sent by you.", "Facility Issue");
                            break;
                        }
                }
            }
            catch(Exception ex)
            {
                DroidUtilities.LogAnalytics("SetEmergencyType", ex.Message, LogType.Exception);
            }
        }
    }
}
