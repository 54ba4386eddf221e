/*
 * Lets the user report whether they are safe or need help during an active emergency, and shows a
 * confirmation banner once the server accepts the report. OnCreateView wires the views and reads
 * the stored emergency record; ecGuid is taken from that record only while the emergency is
 * unresolved. Each button sets the shared safetyStatus and alertMessage fields and then starts
 * MarkSafteyStatus on a background task. MarkSafteyStatus builds the request from storage, BLE and
 * building values, posts it, and returns to the UI thread for every screen change. The fragment
 * relies on its host being an ActiveShooterActivity, which it casts to and drives directly.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using quabeRa.Activities;
using quabeRa.Base;
using quabeRa.Helper;
using System;
using System.Linq;
using System.Threading.Tasks;
using Galdarix.Ble.DataContracts;
using AndroidX.Fragment.App;
using PerpetualEngine.Storage;
using quabeRa.Model;
using AndroidX.Biometric;
using System.Collections.Generic;

namespace quabeRa.Fragments
{
    public class SafetyStatusFragment : AndroidX.Fragment.App.Fragment
    {
        /// <summary>
        /// Banner that confirms a sent status; it is hidden by HideStatusMessage or the close icon
        /// and shown after a successful post.
        /// </summary>
        private RelativeLayout rlBuildingAlert;
        private TextView txtAlertMessage;
        private ImageView closeAlert;
        private Button btnNeedHelp, btnSafe;
        /// <summary>
        /// Set by a button handler just before MarkSafteyStatus runs, and read when the request is
        /// built, not passed as a parameter.
        /// </summary>
        private SafetyStatus safetyStatus;
        /// <summary>
        /// Emergency id sent with the request; while it stays empty, MarkSafteyStatus returns
        /// without doing anything.
        /// </summary>
        private string ecGuid = "";
        /// <summary>
        /// Text for the confirmation banner and popup, chosen by whichever button was tapped last.
        /// </summary>
        private string alertMessage = "";

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        /// <summary>
        /// Method to Hide Status Message
        /// </summary>
        public void HideStatusMessage()
        {
            try
            {
                // The banner field is only assigned in OnCreateView, so the check covers calls
                // made before the view exists.
                if (rlBuildingAlert != null)
                    rlBuildingAlert.Visibility = ViewStates.Gone;
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("HideStatusMessage", ex.Message, Model.LogType.Exception);
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View rootView = inflater.Inflate(Resource.Layout.saftey_status, container, false);
            ((ActiveShooterActivity)Activity)._textviewAs.Text = "Safety Status";
            rlBuildingAlert = rootView.FindViewById<RelativeLayout>(Resource.Id.rl_build_alert);
            closeAlert = rootView.FindViewById<ImageView>(Resource.Id.iv_close_btn);
            ActiveShooterActivity.SetToolbarIcon(2);
            btnNeedHelp = rootView.FindViewById<Button>(Resource.Id.btn_need_help);
            btnSafe = rootView.FindViewById<Button>(Resource.Id.btn_safe);
            // The banner text view is looked up by the id btn_need_help2.
            txtAlertMessage = rootView.FindViewById<TextView>(Resource.Id.btn_need_help2);
            btnNeedHelp.Click += btnNeedHelp_Click;
            btnSafe.Click += btnSafe_Click;
            closeAlert.Click += closeAlert_Click;

            //get EmergencyId
            SimpleStorage.SetContext(Activity);
            // When nothing is stored, the default is a new empty EmergencyDetails, so the record
            // is not null in that case.
            EmergencyDetails objEmergencyDetail = SimpleStorage.EditGroup("MkMobileStorage").Get<EmergencyDetails>("EmergencyDetails", new EmergencyDetails());
            // A resolved emergency leaves ecGuid empty, so taps on either button send nothing.
            if (objEmergencyDetail is not null && objEmergencyDetail.EmergencyStatus != (int)EmergencyStatus.Resolved)
            {
                ecGuid = objEmergencyDetail.EcGuid;
            }
            // IsSetSafteyStatus is set to true by a successful post in MarkSafteyStatus, so a
            // later view creation keeps the host's safe image hidden.
            if (objEmergencyDetail.IsSetSafteyStatus)
            {
                ((ActiveShooterActivity)Activity).safeImageStatus.Visibility = ViewStates.Gone;
            }

            TextView txtElevatorButtonEnable = rootView.FindViewById<TextView>(Resource.Id.txt_evlt);
            DroidUtilities.OverrideFontsToAvenir(global::Android.App.Application.Context, AvenirFontSize.Heavy, ((ActiveShooterActivity)Activity).toolbarCall911);
            DroidUtilities.OverrideFontsToAvenir(global::Android.App.Application.Context, AvenirFontSize.Heavy, ((ActiveShooterActivity)Activity)._textviewAs);
            DroidUtilities.OverrideFontsToAvenir(global::Android.App.Application.Context, AvenirFontSize.Heavy, this.btnSafe);
            DroidUtilities.OverrideFontsToAvenir(global::Android.App.Application.Context, AvenirFontSize.Heavy, this.btnNeedHelp);
            DroidUtilities.OverrideFontsToAvenir(global::Android.App.Application.Context, AvenirFontSize.Heavy, txtElevatorButtonEnable);
            return rootView;
        }

        /// <summary>
        /// Clling when alert is closed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void closeAlert_Click(object sender, EventArgs e)
        {
            Activity.RunOnUiThread(() =>
            {
                try
                {
                    rlBuildingAlert.Visibility = ViewStates.Gone;
                }
                catch (Exception ex)
                {
                    DroidUtilities.LogAnalytics("closeAlert_Click", ex.Message, Model.LogType.Exception);
                }
            });
        }

        private void btnSafe_Click(object sender, EventArgs e)
        {
            // Both fields must be set before the task starts, because MarkSafteyStatus reads them
            // instead of taking arguments.
            safetyStatus = SafetyStatus.Safe;
            alertMessage = "\"I am safe\" status sent successfully";
            // The work runs in the background, so the click returns at once; errors are handled
            // inside MarkSafteyStatus.
            Task.Factory.StartNew(async () =>
            {
                await MarkSafteyStatus();
            });
        }

        private void btnNeedHelp_Click(object sender, EventArgs e)
        {
            safetyStatus = SafetyStatus.NeedHelp;
            alertMessage = "\"I need help\" status sent successfully";
            Task.Factory.StartNew(async () =>
            {
                await MarkSafteyStatus();
            });
        }

        /// <summary>
        /// Mark Safety Status
        /// </summary>
        private async Task MarkSafteyStatus()
        {
            try
            {
                // Without an emergency id there is nothing to report, so it returns before any
                // network check or loading dialog.
                if (string.IsNullOrWhiteSpace(ecGuid))
                {
                    return;
                }

                //check if network is available or not
                if (!ApplicationStartup.objNetworkHelper.IsNetworkConnected())
                {
                    // Any open dialog is closed first so the no-network alert is not stacked on
                    // it; the site-reachability check below does the same.
                    DroidUtilities.HideCurrentDialog(Activity);
                    Activity.RunOnUiThread(() =>
                    {
                        DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.Common_InternetNo_Title), GetString(Resource.String.Common_InternetNo_Message));
                    });
                    return;
                }

                //check if site is reachable or not
                if (!await ApplicationStartup.objNetworkHelper.IsSiteReachable())
                {
                    DroidUtilities.HideCurrentDialog(Activity);
                    Activity.RunOnUiThread(() =>
                    {
                        DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.Common_InternetNo_Title), GetString(Resource.String.Common_InternetNo_Message));
                    });
                    return;
                }

                // The loading dialog is given a 5-second timeout, and it is hidden after the post
                // returns or in the catch below.
                DroidUtilities.ShowLoading(Activity, TimeSpan.FromSeconds(5), null);

                SimpleStorage.SetContext(global::Android.App.Application.Context);
                // Every profile value is read from the "MkMobileStorage" group with a fallback: an
                // empty string, 0 or false when the key is absent.
                var FirstName = SimpleStorage.EditGroup("MkMobileStorage").Get("UserFirstName", string.Empty);
                var BuildingNumber = SimpleStorage.EditGroup("MkMobileStorage").Get("BuildingNumber", string.Empty);
                var LastName = SimpleStorage.EditGroup("MkMobileStorage").Get("UserLastName", string.Empty);
                var InstId = SimpleStorage.EditGroup("MkMobileStorage").Get("InstId", 0);
                var ExternalNumber = SimpleStorage.EditGroup("MkMobileStorage").Get("ExternalNumber", string.Empty);
                var CardID = SimpleStorage.EditGroup("MkMobileStorage").Get("CardID", string.Empty);
                var VirtualCard = SimpleStorage.EditGroup("MkMobileStorage").Get("VirtualCard", string.Empty);
                // Converts the local UTC offset to minutes with the sign flipped; e.g. UTC-5 gives
                // -300 minutes, which becomes 300, and UTC+5:30 becomes -330.
                var offset = (int)TimeZoneInfo.Local.GetUtcOffset(DateTime.UtcNow).TotalMinutes * -1;
                var mobileNo = SimpleStorage.EditGroup("MkMobileStorage").Get("MobileNumber", string.Empty);
                var emailId = SimpleStorage.EditGroup("MkMobileStorage").Get("EmailId", string.Empty);
                var enterpriseId = SimpleStorage.EditGroup("MkMobileStorage").Get("EnterpriseId", 0);
                var IsIc = SimpleStorage.EditGroup("MkMobileStorage").Get("IsIC", false);

                var majorminorData = SimpleStorage.EditGroup("MkMobileStorage").Get<List<BuildingLocations>>("BuildingLocations");

                ushort major;
                ushort minor;
                int rssi;
                int buildingId;
                // The static BLE readings and building id are copied into locals here, before the
                // inner task runs.
                major = DroidBleService.Major;
                minor = DroidBleService.Minor;
                rssi = DroidBleService.RssiValue;
                buildingId = DroidUtilities.BuildingIdForEmergency;

                // PostSafetyStatus returns its response directly, so it is wrapped in a task and
                // awaited; all UI work from inside is sent through RunOnUiThread.
                await Task.Factory.StartNew(() =>
                {
                    CardDetails objCardDetails = new CardDetails()
                    {
                        CardID = CardID,
                        ExternalNumber = ExternalNumber,
                        VirtualCard = VirtualCard,
                    };

                    CardholderDetails objCardholderDetails = new CardholderDetails()
                    {
                        FirstName = FirstName,
                        LastName = LastName,
                        CardholderInstId = (int)InstId,
                        EnterpriseID = enterpriseId,
                        BuildingNumber = BuildingNumber,
                        BuildingId = buildingId,
                        IsIc = IsIc,
                        MobileNumber = mobileNo,
                        EmailId = emailId,
                    };

                    // A major and minor that are both zero are treated as no beacon reading, and
                    // the values are rebuilt from the stored reader for this building.
                    if (major == 0 && minor == 0)
                    {
                        // Defaults to an empty list, so a missing key gives no match rather than
                        // an exception; FirstOrDefault takes the first reader whose BuildingId
                        // matches.
                        var bleReaderList = SimpleStorage.EditGroup("MkMobileStorage").Get<List<BleReaderDetails>>("BleReaderDetailsList", new List<BleReaderDetails>());
                        var building = bleReaderList?.FirstOrDefault(a => a.BuildingId == buildingId);

                        if (building is not null && building.VObjectID is not null)
                        {
                            // Splits the 32-bit VObjectID into two 16-bit halves; BitConverter
                            // uses the device byte order, so on a little-endian device 0x00020001
                            // gives minor 1 from the low half and major 2 from the high half.
                            byte[] majorANDminorData = BitConverter.GetBytes((int)building.VObjectID);
                            minor = BitConverter.ToUInt16(majorANDminorData, 0);
                            major = BitConverter.ToUInt16(majorANDminorData, 2);
                        }
                    }

                    // DeviceTime is local clock time in 24-hour form, e.g. "2-digit hour
                    // 14:05:09", and TimezoneOffset above gives its offset from UTC in minutes.
                    SafetyStatusRequest obj = new SafetyStatusRequest()
                    {
                        CardDetails = objCardDetails,
                        CardholderDetails = objCardholderDetails,
                        BuildingId = DroidUtilities.BuildingIdForEmergency,
                        DeviceTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                        SafetyStatus = safetyStatus,
                        EmergencyId = ecGuid,
                        Major = major,
                        Minor = minor,
                        Rssi = rssi,
                        TimezoneOffset = offset
                    };

                    ServiceResponse<string> response = ServiceHelper.PostSafetyStatus(global::Android.App.Application.Context, obj);
                    // The loading dialog is hidden before the response is checked, so a null
                    // response still clears it before returning.
                    DroidUtilities.HideCurrentDialog(Activity);
                    if (response is null) { return; }
                    // The suspended or deactivated check comes before IsSuccess; it shows the
                    // server message, or a fixed text when that message is empty.
                    if (DroidUtilities.IsSuspendedorDeactivatedUser(response))
                    {
                        Activity.RunOnUiThread(() =>
                        {
                            DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.Common_UserNo_Title),
                                (!string.IsNullOrEmpty(response.Message)) ? response.Message : "Your account is no longer active, please contact your authorizer for more information.");
                        });
                    }
                    else if (response.IsSuccess)
                    {
                        Activity.RunOnUiThread(() =>
                        {
                            try
                            {
                                // Banner updates run on the UI thread because this code runs on a
                                // background task.
                                rlBuildingAlert.Visibility = ViewStates.Visible;
                                txtAlertMessage.Text = alertMessage;
                                DroidUtilities.OverrideFontsToAvenir(global::Android.App.Application.Context, AvenirFontSize.Heavy, txtAlertMessage);
                                // The record is read again from storage, then saved with
                                // IsSetSafteyStatus set to true, which OnCreateView checks.
                                EmergencyDetails objEmergencyDetail = SimpleStorage.EditGroup("MkMobileStorage").Get<EmergencyDetails>("EmergencyDetails", null);

                                if (objEmergencyDetail is not null)
                                {
                                    objEmergencyDetail.IsSetSafteyStatus = true;
                                    SimpleStorage.EditGroup("MkMobileStorage").Put<EmergencyDetails>("EmergencyDetails", objEmergencyDetail);
                                    // When the current activity is an ActiveShooterActivity with
                                    // its live-updates tab, it switches to that tab through
                                    // OnClick, hides the safe image and shows alertMessage as a
                                    // popup.
                                    if (ApplicationState.CurrentActivity is not null)
                                    {
                                        var activeShootertActivity = ApplicationState.CurrentActivity as ActiveShooterActivity;
                                        if (activeShootertActivity is not null && activeShootertActivity.tabLiveUpdates is not null)
                                        {
                                            activeShootertActivity.OnClick(activeShootertActivity.tabLiveUpdates);
                                            activeShootertActivity.safeImageStatus.Visibility = ViewStates.Gone;
                                            activeShootertActivity.ShowCustomPopup(alertMessage);
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                DroidUtilities.LogAnalytics("MarkSafetyStatus exception", ex.Message, Model.LogType.Exception);
                            }
                        });
                    }
                });
            }
            catch (Exception ex)
            {
                // Catches failures from the whole flow, including the awaited inner task, clears
                // the loading dialog and writes only to the debug log.
                DroidUtilities.HideCurrentDialog(Activity);
                Android.Util.Log.Debug("SafetyStatusFragment", "--MarkSafetyStatus exception--" + ex.Message);
            }
        }

        /// <summary>
        /// Show Saftey Status alert box
        /// </summary>
        /// <param name="context"></param>
        /// <param name="title"></param>
        /// <param name="message"></param>
        private void ShowSafetyStatusAlertBox(Context context, string title, string message)
        {
            try
            {
                Activity.RunOnUiThread(() =>
                {

                    try
                    {
                        AlertDialog.Builder alert = new AlertDialog.Builder(context);
                        View view = LayoutInflater.FromContext(context).Inflate(Resource.Layout.alert_layout, null);
                        alert.SetView(view);
                        TextView txtTitle = view.FindViewById<TextView>(Resource.Id.txt_alert_title);
                        TextView txtBody = view.FindViewById<TextView>(Resource.Id.txt_alert_body);
                        Button btnCancel = view.FindViewById<Button>(Resource.Id.btn_cancel);
                        Button btnOk = view.FindViewById<Button>(Resource.Id.btn_ok);
                        AlertDialog alertDialog = alert.Create();
                        btnOk.Text = "Ok";
                        btnCancel.Text = "Cancel";
                        btnOk.Click += (object sender, EventArgs e) =>
                        {
                            AndroidX.Fragment.App.FragmentTransaction fragmentTransaction = ParentFragmentManager.BeginTransaction();
                            fragmentTransaction.Hide(ActiveShooterActivity.mcurrentFragment);
                            fragmentTransaction.Show(ActiveShooterActivity.liveUpdateFragment);
                            fragmentTransaction.AddToBackStack(null);
                            ((ActiveShooterActivity)Activity)._textviewAs.Text = GetString(Resource.String.secure_title);
                            ((ActiveShooterActivity)Activity).tabLiveUpdates.Alpha = 0.9f;
                            ((ActiveShooterActivity)Activity).tabSafetyStatus.Alpha = 0.5f;
                            ((ActiveShooterActivity)Activity).tabSafetyStatus.Clickable = true;
                            fragmentTransaction.CommitAllowingStateLoss();
                            ActiveShooterActivity.mcurrentFragment = ActiveShooterActivity.liveUpdateFragment;
                            ActiveShooterActivity.SetToolbarIcon(1);
                            ActiveShooterActivity.SetFooter(1);
                            DroidUtilities.DismissAlertDialog(alertDialog);
                        };
                        btnCancel.Click += (object sender, EventArgs e) =>
                        {
                            DroidUtilities.DismissAlertDialog(alertDialog);
                        };
                        txtTitle.Text = title;
                        txtBody.Text = message;
                        alertDialog.Show();
                    }
                    catch (Exception ex)
                    {
                        DroidUtilities.LogAnalytics("ShowSafetyStatusAlertBox", ex.Message, Model.LogType.Exception);
                    }

                });
            }
            catch (Exception ex)
            {
                var z = ex.Message;
                DroidUtilities.LogAnalytics("ShowSafetyStatusAlertBox", ex.Message, Model.LogType.Exception);
            }
        }
    }
}
