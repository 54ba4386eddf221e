/*
 * Shows the confirmation screen for raising an active shooter alert inside EmergencyActivity, and
 * sends the alert to the server when the user confirms. OnCreateView sets the host toolbar
 * according to drill mode. It shows the optional "share more info" box only while the stored
 * EmergencyDetails record is Created or Initiated, and it wires the confirm button.
 * ActiveShooterSendAlert checks connectivity, reads the card, cardholder, building and beacon
 * values from SimpleStorage, then builds and sends the request on a worker task. Failures are
 * reported in alert boxes posted to the UI thread, and a successful response goes to
 * DroidUtilities.TakeActionAfterResponse.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using quabeRa.Activities;
using quabeRa.Adapters;
using quabeRa.Helper;
using quabeRa.Model;
using Galdarix.Ble.DataContracts;
using PerpetualEngine.Storage;
using Square.Picasso;
using System.Net.Http;
using Android.Content.PM;
using Android.Locations;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using AndroidX.Core.Graphics.Drawable;
using Android.Provider;
using AndroidX.Core.Graphics;
using Android.Graphics.Drawables;
using Newtonsoft.Json.Serialization;

namespace quabeRa.Fragments
{
    /// <summary>
    /// As Alert Fragment Class
    /// </summary>
    public class ASAlertFragment : AndroidX.Fragment.App.Fragment
    {
        //Variable Declaration
        private Button _btnConfirm;
        private TextView _txtAs;
        private RelativeLayout rLayoutMain;
        private TextView _txtShareMoreInfo;
        private EditText _editShareInfo;
        public static bool ActiveShooterInitiatedByMe;


        /// <summary>
        /// On Create View
        /// </summary>
        /// <param name="inflater"></param>
        /// <param name="container"></param>
        /// <param name="savedInstanceState"></param>
        /// <returns></returns>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Passing false leaves the inflated view detached; the fragment framework adds the
            // returned view to container itself.
            View view = inflater.Inflate(Resource.Layout.asalert_layout, container, false);
            // Activity is cast to EmergencyActivity throughout, so hosting this fragment in any
            // other activity throws InvalidCastException. The toolbar call button is enabled in
            // both branches; only the title depends on drill mode.
            if (DroidUtilities.CheckForDrillMode())
            {
                ((EmergencyActivity)Activity).ToolbarEmerencyTitle.Text = "DRILL in Progress";
            }
            else
            {
                ((EmergencyActivity)Activity).ToolbarEmerencyTitle.Text = "Active Shooter Alert";
            }

            ((EmergencyActivity)Activity).ToolbarCall911.Text = "Call " + DroidUtilities.EmergencyNumber;
            ((EmergencyActivity)Activity).ToolbarCall911.Enabled = true;
            EmergencyActivity.SetEmergencyToolbarIcon(2);
            rLayoutMain = view.FindViewById<RelativeLayout>(Resource.Id.rLayoutMain);
            EnterpriseHelper.SetBackgroundResource(rLayoutMain, Activity, EnterpriseHelper.LightBGDict);
            _btnConfirm = view.FindViewById<Button>(Resource.Id.btnConfirm);
            _txtAs = view.FindViewById<TextView>(Resource.Id.txtAs);
            _txtShareMoreInfo = view.FindViewById<TextView>(Resource.Id.txtShareMoreInfo);
            _editShareInfo = view.FindViewById<EditText>(Resource.Id.editShareInfo);
            _btnConfirm.Click += _btnConfirm_Click;
            // SimpleStorage must have a context before EditGroup is called, and the application
            // context is passed rather than the activity.
            SimpleStorage.SetContext(Android.App.Application.Context);
            // The null default means "no record stored", which falls into the else branch and
            // hides the extra-info box.
            EmergencyDetails emerDetails = SimpleStorage.EditGroup("MkMobileStorage").Get<EmergencyDetails>("EmergencyDetails", null);
            // For example, a stored status of Created or Initiated shows the prompt and input box,
            // while any other status or a missing record hides both. Text typed here replaces the
            // default message after a successful send.
            if (emerDetails != null && (emerDetails.EmergencyStatus == (int)EmergencyStatus.Created || emerDetails.EmergencyStatus == (int)EmergencyStatus.Initiated))
            {
                _txtShareMoreInfo.Visibility = ViewStates.Visible;
                _editShareInfo.Visibility = ViewStates.Visible;
            }
            else
            {
                _txtShareMoreInfo.Visibility = ViewStates.Gone;
                _editShareInfo.Visibility = ViewStates.Gone;
            }
            // Runs last because SetViewTypeFace uses the view fields assigned above.
            SetViewTypeFace();
            return view;
        }

        /// <summary>
        /// The handler does not await the send, so it returns at once while ActiveShooterSendAlert
        /// continues and handles its own exceptions.
        /// </summary>
        private void _btnConfirm_Click(object sender, EventArgs e)
        {
            ActiveShooterSendAlert();
        }

        /// <summary>
        /// Order matters: the loading dialog goes up, connectivity is checked, all stored values
        /// are read, and only then does the request go out on a worker task.
        /// </summary>
        public async System.Threading.Tasks.Task ActiveShooterSendAlert()
        {
            try
            {
                // The exit paths below hide this dialog again with HideCurrentDialog.
                DroidUtilities.ShowLoading(Activity, TimeSpan.FromSeconds(10));
                // Two checks: the local connection first, then server reachability. Both failures
                // show the same no_network message and stop before anything is read or sent.
                var networkConnected = ApplicationStartup.objNetworkHelper.IsNetworkConnected();
                if (!networkConnected)
                {
                    DroidUtilities.HideCurrentDialog(Activity);

                    Activity.RunOnUiThread(() =>
                    {
                        DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.appname), GetString(Resource.String.no_network));
                    });

                    return;
                }
                else
                {

                    var isSiteReachable =  await ApplicationStartup.objNetworkHelper.IsSiteReachable();
                    if (!isSiteReachable)
                    {
                        DroidUtilities.HideCurrentDialog(Activity);
                        Activity.RunOnUiThread(() =>
                        {
                            DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.appname), GetString(Resource.String.no_network));
                        });
                        return;
                    }
                }


                SimpleStorage.SetContext(Android.App.Application.Context);

                // The empty list is the default when nothing is stored, and the null check below
                // still guards against a stored null.
                List<EmergencyItems> emergencyList = SimpleStorage.EditGroup("MkMobileStorage").Get("EmergencyList", new List<EmergencyItems>());

                // Selects the first entry whose EmergencyTypeId is 1. Its Message becomes
                // AdditionalInfo and the fallback share text; when no entry matches, emergency is
                // null and both become null.
                EmergencyItems emergency = emergencyList != null ? emergencyList.FirstOrDefault(x => x.EmergencyTypeId == 1) : null;

                // Every value is read here, before the worker starts, so the task only captures
                // locals.
                string FirstName = SimpleStorage.EditGroup("MkMobileStorage").Get("UserFirstName", string.Empty);
                string BuildingNumber = SimpleStorage.EditGroup("MkMobileStorage").Get("BuildingNumber", string.Empty);
                int buildingId =   SimpleStorage.EditGroup("MkMobileStorage").Get("DefaultBuildingId", 0);
                string LastName = SimpleStorage.EditGroup("MkMobileStorage").Get("UserLastName", string.Empty);
                int InstId = SimpleStorage.EditGroup("MkMobileStorage").Get("InstId", 0);
                string ExternalNumber = SimpleStorage.EditGroup("MkMobileStorage").Get("ExternalNumber", string.Empty);
                string CardID = SimpleStorage.EditGroup("MkMobileStorage").Get("CardID", string.Empty);
                string VirtualCard = SimpleStorage.EditGroup("MkMobileStorage").Get("VirtualCard", string.Empty);
                // The cast binds to TotalMinutes, which truncates it, and the sign is then
                // flipped. For example, UTC+05:30 gives 330, sent as -330, and UTC-05:00 gives
                // -300, sent as 300.
                var offset = (int)TimeZoneInfo.Local.GetUtcOffset(DateTime.UtcNow).TotalMinutes * -1;
                // Mobile number and email come from the "MobileNumber" group, not from
                // "MkMobileStorage".
                string mobileNo = SimpleStorage.EditGroup("MobileNumber").Get("MobileNumber", string.Empty);
                string emailId = SimpleStorage.EditGroup("MobileNumber").Get("EmailId", string.Empty);
                int enterpriseId = SimpleStorage.EditGroup("MkMobileStorage").Get("EnterpriseId", 0);
                bool IsIc = SimpleStorage.EditGroup("MkMobileStorage").Get("IsIC", false);
                // A snapshot of the static beacon values on DroidBleService at the moment of
                // sending.
                ushort major = DroidBleService.Major;
                ushort minor = DroidBleService.Minor;
                int rssi = DroidBleService.RssiValue;
                // ServiceHelper.Emergency returns its response synchronously, so it runs on a
                // thread pool thread here. The await keeps this method pending until that work
                // finishes.
                await Task.Factory.StartNew(() =>
                {
                    try
                    {
                        Galdarix.Ble.DataContracts.CardDetails objCard = new Galdarix.Ble.DataContracts.CardDetails
                        {
                            CardID = CardID,
                            ExternalNumber = ExternalNumber,
                            VirtualCard = VirtualCard
                        };
                        Galdarix.Ble.DataContracts.CardholderDetails objCHDetails = new Galdarix.Ble.DataContracts.CardholderDetails
                        {
                            FirstName = FirstName,
                            LastName = LastName,
                            CardholderInstId = InstId,
                            BuildingNumber = BuildingNumber,
                            BuildingId = buildingId,
                            IsIc = IsIc,
                            MobileNumber = mobileNo,
                            EmailId = emailId
                        };

                        // The request is always sent with status Created, IsDrillMode false and
                        // type ActiveShooter. Its BuildingId comes from
                        // DroidUtilities.BuildingIdForEmergency, while the cardholder block
                        // carries the stored DefaultBuildingId. DeviceTime is local time in
                        // 24-hour format.
                        Galdarix.Ble.DataContracts.EmergencyRequest EmergencyRequestObj = new Galdarix.Ble.DataContracts.EmergencyRequest
                        {
                            CardDetails = objCard,
                            CardholderDetails = objCHDetails,
                            EnterpriseId = enterpriseId,
                            BuildingId = DroidUtilities.BuildingIdForEmergency,
                            EmergencyStatus = Galdarix.Ble.DataContracts.EmergencyStatus.Created,
                            DeviceTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                            EntryLockoutCode = Galdarix.Ble.DataContracts.EntryLockoutCode.flb_ActiveShooter, // Hard-corded This code as just to create emergency.
                            IsDrillMode = false,
                            Major = major,
                            Minor = minor,
                            Rssi = rssi,
                            TimezoneOffset = offset,
                            AdditionalInfo = emergency?.Message,
                            EmergencyType = Galdarix.Ble.DataContracts.EmergencyType.ActiveShooter
                        };
                        Galdarix.Ble.DataContracts.ServiceResponse<Galdarix.Ble.DataContracts.EmergencyResponse> response = ServiceHelper.Emergency(Android.App.Application.Context, EmergencyRequestObj);
                        // The dialog is hidden as soon as the call returns, before the outcome is
                        // examined.
                        DroidUtilities.HideCurrentDialog(Activity);
                        if (response == null)
                        {
                            DroidUtilities.HideCurrentDialog(Activity);
                            return;
                        }
                        else 
                        {
                            // Checked before IsSuccess. A suspended or deactivated account shows
                            // the server message, or the fixed text when that message is empty,
                            // and stops.
                            if (DroidUtilities.IsSuspendedorDeactivatedUser(response))
                            {
                                Activity.RunOnUiThread(() =>
                                {
                                    DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.appname), !string.IsNullOrEmpty(response.Message) ? response.Message : "Your account is no longer active, please contact your authorizer for more information.");
                                });
                                return;
                            }

                            // Any other failure shows the server message as it was returned.
                            if (!response.IsSuccess)
                            {
                                DroidUtilities.HideCurrentDialog(Activity);
                                Activity.RunOnUiThread(() =>
                                {
                                    DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.appname), response.Message);
                                });
                                return;
                            }
                            else if (response.IsSuccess && response.Data != null)
                            {
                                // The message sent on is the user's typed text when non-empty,
                                // otherwise the default emergency message. For example, an empty
                                // box with a default Message of "Help" passes "Help". A success
                                // whose Data is null takes no further action.
                                DroidUtilities.TakeActionAfterResponse(response, Activity, string.IsNullOrEmpty(_editShareInfo.Text) ? emergency?.Message : _editShareInfo.Text, string.Empty);
                                ApplicationStartup.objEmergencyHelper.ResolveEmergencyForCH();
                            }

                        }
                    }
                    catch (Exception ex)
                    {
                        // Errors inside the worker are logged, the loading dialog is hidden and the
                        // user is told the alert could not be sent.
                        DroidUtilities.LogAnalytics("ActiveShooterSendAlert-Thread", ex.Message, LogType.Exception);
                        // Activity returns null once the fragment is detached, so it is copied and
                        // checked before the dialog and alert use it.
                        var activity = Activity;
                        if (activity != null)
                        {
                            DroidUtilities.HideCurrentDialog(activity);
                            activity.RunOnUiThread(() =>
                            {
                                DroidUtilities.ShowAlertBox(activity, EnterpriseHelper.GetTextForCurrentEnterprise(activity, Resource.String.appname), "The alert could not be sent. Please try again or call " + DroidUtilities.EmergencyNumber + ".");
                            });
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                string exc = ex.Message;
                // Covers failures outside the worker, such as the reachability check. It hides the
                // dialog and logs, but no alert is shown.
                DroidUtilities.HideCurrentDialog(Activity);
                DroidUtilities.LogAnalytics("ActiveShooterSendAlert", ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Setting Fonts to Layout
        /// </summary>
        private void SetViewTypeFace()
        {
            // Heavy weight for the headline and button, medium for the prompt and input box.
            DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Heavy, _txtAs);
            DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Heavy, _btnConfirm);
            DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Medium, _txtShareMoreInfo);
            DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Medium, _editShareInfo);
        }
    }

}
