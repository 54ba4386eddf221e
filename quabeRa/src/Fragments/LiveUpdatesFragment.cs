/*
 * Shows the chat of emergency reports for the emergency stored under "EmergencyDetails" in the
 * "MkMobileStorage" group and keeps it current by polling the report service. It also lets the
 * user post messages and photos, and lets an IC user approve reposted reports. OnCreateView binds
 * the views into mostly static fields, reads the stored emergency and, for an active one, runs
 * GetEmergencyType, which binds the adapter through BindInitialChatData and starts the first
 * fetch. Each fetch in GetActiveShooterReportInfoData asks for items since shortly before the
 * newest known date, merges them through handleEmergencyMessages and rearms a one-shot 5-second
 * timer. Fetches therefore chain until DisposeTimer, a resolved status or a detached Activity ends
 * them. The message list, timer, tab state and many view references are static, so they outlive
 * one fragment instance and are reached from static helpers such as ShowHideForOneWayCommunication
 * and ResetEMCReportInfoTimer.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using static Android.Media.Audiofx.DynamicsProcessing;
using Android.Views.Animations;
using Fragment = AndroidX.Fragment.App.Fragment;
using quabeRa.Adapters;
using quabeRa.Base;
using quabeRa.Helper;
using AndroidX.RecyclerView.Widget;
using System.Threading.Tasks;
using Newtonsoft.Json;
using PerpetualEngine.Storage;
using System.Collections.Generic;
using System.Linq;
using Android.Graphics;
using Java.IO;
using Android.Net;
using Android.Util;
using Android.Media;
using Galdarix.Ble.DataContracts;
using quabeRa.Activities;
using System.Net;
using static Android.Graphics.Paint;
using static Android.Provider.ContactsContract;
using Android.Provider;
using Newtonsoft.Json.Linq;
using quabeRa.Model;
using Galdarix.Ble.DataContracts.Request;
using Galdarix.Ble.DataContracts.Response;
using static quabeRa.Helper.DroidUtilities;
using alraVo.Common;
using static Android.Views.InputMethods.InputMethodManager;
using Android.Text;
using static Android.Icu.Text.CaseMap;
using static Android.Icu.Text.ListFormatter;
using static Xamarin.Essentials.Permissions;
using static Android.Icu.Text.DateTimePatternGenerator;

namespace quabeRa.Fragments
{
    public partial class LiveUpdatesFragment : Fragment
    {
        /// <summary>
        /// Holds the message most recently built by the send button on the normal, non-repost path;
        /// the UI-thread action that adds it to the adapter list reads this field rather than a
        /// local.
        /// </summary>
        Galdarix.Ble.DataContracts.GetEmergencyReportInfo chatMessage;
        /// <summary>
        /// Tracks whether the Official tab is selected; every place that changes it also sets
        /// MessagesAdapter.IsOffical to the same value.
        /// </summary>
        bool IsOffical = true;
        /// <summary>
        /// These static view references are reassigned by each OnCreateView, so static helpers such
        /// as ShowHideForOneWayCommunication and HideTabs act on the views of the most recently
        /// created instance and need OnCreateView to have run first.
        /// </summary>
        public static RelativeLayout rLayoutMain;
        public static RelativeLayout mainLayoutOD;
        LinearLayout rlAll, tabOffical;
        Button btntabOffical, btntabAll;
        static View vOfficial, vAll;
        ImageView _imgSendButton, _imgCamera;
        public static TextView txtViewCountAll, txtViewCountOfficial;
        public static GetAllCardHolder cardHolderDetails = null;
        TextView txtOccupantName, txtOccupantContact, txtEmail;
        ImageView imgMessageUser, imgCallUser, imgOccupant, imgEmailUser;
        public static LinearLayout _LayoutSendMessage;
        public static RelativeLayout tabbedLayout;
        public static RelativeLayout rlBuildingAlert;
        public static TextView txtSafetyStatusMessage;
        public static ImageView imgSafetyStatus, bannerImgClose;
        /// <summary>
        /// Request code passed to StartActivityForResult in StartLiveFragCam and matched again in
        /// OnActivityResult.
        /// </summary>
        readonly int Camera_Request_Code = 100;
        /// <summary>
        /// Title and body of the ShowAlert dialog, set in OnCreateView; the body is replaced by the
        /// server's DefaultEmergencyTextMessage when a poll reports the emergency resolved.
        /// </summary>
        string notificationTitle = string.Empty, emergencyResolvedMessage = string.Empty;
        /// <summary>
        /// Read from the "IsIC" storage key in OnCreateView. It decides whether taps open occupant
        /// details, whether the send button approves a reposted message, whether incoming items are
        /// filtered, and whether GetOccupantData runs.
        /// </summary>
        bool isIC;
        /// <summary>
        /// One-shot timer that drives polling. It is created and rearmed with a 5000 ms due time
        /// and an infinite period, so it fires once per arming, and each poll rearms it when done.
        /// Change(-1, -1) pauses it without disposing it.
        /// </summary>
        public static System.Threading.Timer getDataTimer=null;
        /// <summary>
        /// Guards creation, rearming and disposal of getDataTimer in
        /// SetActiveShooterReportInfoTimer and DisposeTimer.
        /// </summary>
        static readonly object lockobject = new object();
        /// <summary>
        /// Loaded from storage in OnCreateView and reloaded by ShowAlert; its EcGuid and
        /// EmergencyStatus decide whether polling continues.
        /// </summary>
        EmergencyDetails emergencyDetails;
        /// <summary>
        /// Container whose bottom margin HideTabs changes when the send bar is hidden.
        /// </summary>
        static RelativeLayout relRV;
        /// <summary>
        /// Set true in OnCreate and false in DisposeTimer; once false,
        /// SetActiveShooterReportInfoTimer returns at once, so a poll already in flight can no
        /// longer rearm the timer.
        /// </summary>
        static bool IsNeedToSetEMCTimer { get; set; }
        public static RecyclerView.LayoutManager _layoutManager { get; set; }

        public static EditText _editTxtSendMsg { get; set; }
        public RecyclerView messageContainer { get; set; }
        public static MessagesAdapter ChatAdapter { get; set; }
        /// <summary>
        /// Static, so the chat survives the fragment being recreated. BindInitialChatData and the
        /// poll discard it when its first item belongs to another emergency, and PostDataOnChat
        /// sets it to null when communication is reported restored.
        /// </summary>
        public static List<GetEmergencyReportInfo> messageListData { get; set; }
        /// <summary>
        /// Cache of the card holder lookup: ChatItemClicked fills it on the first tap and answers
        /// later taps from it without a network call.
        /// </summary>
        public static Galdarix.Ble.DataContracts.Response.GetAllCardHolderResponse getAllCardHolderResponse = null;
        public static List<GetAllCardHolder> CardHolderList  = null;
        public static CapturedImageFragment captureImageFragment { get; set; }
        /// <summary>
        /// Cleared on each OnCreateView.
        /// </summary>
        public static string LastUpdateTime { get; set; }
        /// <summary>
        /// Held by the send path while it adds its own message, and by the poll while it shows the
        /// popup and schedules the merge of new items.
        /// </summary>
        private static readonly object emcMessageLocker = new object();
      
            /// <summary>
            /// RetainInstance keeps this fragment object across activity recreation. The flag set
            /// after it lets SetActiveShooterReportInfoTimer arm the timer until DisposeTimer
            /// clears it.
            /// </summary>
            public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            RetainInstance = true;
            IsNeedToSetEMCTimer = true;
        }
        
        /// <summary>
        /// Prepares the adapter over messageListData. A non-empty list from an earlier instance is
        /// kept only if its first item belongs to the current emergency, and its counts fill the
        /// tab badges. An empty list starts the first fetch instead. The adapter is then attached
        /// on the UI thread and scrolled to the newest item, and the finally block hides the
        /// loading dialog in every case.
        /// </summary>
        private void BindInitialChatData()
        {
            try
            {
                if (messageListData != null && messageListData.Any())
                {
                    // Only the first item's EcGuid is compared; a mismatch drops the whole list,
                    // and the badge checks below then find nothing to count.
                    if (messageListData[0].EcGuid != emergencyDetails.EcGuid)
                    {
                        messageListData = new List<GetEmergencyReportInfo>();
                    }

                    // The Official badge counts messages from IC users that this user did not send
                    // and that carry a report id; the chat-bot banner made by SetChatBotMessage
                    // has an empty report id and is left out. Example: one IC message, one non-IC
                    // message from someone else and one own message give "(1)" here and "(2)" on
                    // the All badge below.
                    if (messageListData.Count(a => a.IsIc && !a.IsSender && !string.IsNullOrEmpty(a.EmergencyReportId)) > 0)
                    {
                        txtViewCountOfficial.Visibility = ViewStates.Visible;
                        txtViewCountOfficial.Text = String.Format("({0})", Convert.ToString(messageListData.Count(a => a.IsIc && !a.IsSender && !string.IsNullOrEmpty(a.EmergencyReportId))));
                    }

                    if (messageListData.Count(a => !a.IsSender && !string.IsNullOrEmpty(a.EmergencyReportId)) > 0)
                    {
                        txtViewCountAll.Visibility = ViewStates.Visible;
                        txtViewCountAll.Text = String.Format("({0})", Convert.ToString(messageListData.Count(a => !a.IsSender && !string.IsNullOrEmpty(a.EmergencyReportId))));
                    }
                }
                else
                {
                    messageListData = new List<GetEmergencyReportInfo>();
                    // The returned Task is not awaited, so the adapter below is built over the new
                    // empty list while the fetch continues in the background; the fetch adds items
                    // and rearms the timer itself.
                    GetActiveShooterReportInfoData();
                }

                // Rebuilt on every call and stored in the static ChatAdapter that the tab, send
                // and merge code notify.
                ChatAdapter = new MessagesAdapter(Activity, messageListData, (EmergencyType)(emergencyDetails.EmergencyType), messageContainer, this, isIC);

                // Activity is null once the fragment is detached; the finally block still runs.
                if (Activity == null)
                {
                    return;

                }
                Activity.RunOnUiThread(() =>
                    {
                        try
                        {
                            // Index of the newest message; for example, 6 messages give position
                            // 5.
                            int itemCount = messageListData.Count() - 1;
                            _layoutManager.ScrollToPosition(itemCount);
                            messageContainer.SetLayoutManager(_layoutManager);
                            messageContainer.SetAdapter(ChatAdapter);
                            ChatAdapter.NotifyDataSetChanged();
                        }
                        catch (Exception ex)
                        {
                            DroidUtilities.LogAnalytics("BindInitialChatData-UIThread", ex.Message, LogType.Exception);
                        }
                    });
            }
            catch (Exception ex)
            {
                Android.Util.Log.Debug("Error", ex.Message);
                DroidUtilities.LogAnalytics("BindInitialChatData", ex.Message, LogType.Exception);
            }
            finally
            {
                // Also hides the 5-second loading dialog that GetEmergencyType shows before
                // calling here.
                DroidUtilities.HideCurrentDialog(Activity);
            }
        }
         
        /// <summary>
        /// Creates and wires the screen, then starts the emergency flow. Views must be found before
        /// BindEvent and the tab handlers use them. The stored emergency must be read before
        /// GetEmergencyType and GetOccupantData, which depend on it. Without a stored emergency it
        /// opens MainActivity and returns the view without starting a fetch.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Clearing the static timer reference makes the next SetActiveShooterReportInfoTimer
            // call create a fresh timer; the fetch timestamp is cleared as well.
            getDataTimer = null;
            LastUpdateTime = null;
            // SimpleStorage needs a context before EditGroup reads the "MkMobileStorage" group.
            SimpleStorage.SetContext(Activity);
            isIC = SimpleStorage.EditGroup("MkMobileStorage").Get<bool>("IsIC", false);

            View view = inflater.Inflate(Resource.Layout.live_updates_screen, container, false);
            // Sets the hosting activity's shared chrome for this screen. The casts that follow
            // mean this fragment must be hosted by ActiveShooterActivity, and the title reads
            // "DRILL in Progress" while drill mode is on.
            ActiveShooterActivity.SetLightBg(true);
            ActiveShooterActivity.SetFooter(1);
            ActiveShooterActivity.SetToolbarIcon(2);
            ((ActiveShooterActivity)Activity)._textviewAs.Text = DroidUtilities.CheckForDrillMode() ? "DRILL in Progress" : GetString(Resource.String.chat);
            ((ActiveShooterActivity)Activity)._textviewAs.TextSize = 18;
            rLayoutMain = view.FindViewById<RelativeLayout>(Resource.Id.rLayoutMain);
            rlBuildingAlert = view.FindViewById<RelativeLayout>(Resource.Id.rlBuildingAlert);
            txtSafetyStatusMessage = view.FindViewById<TextView>(Resource.Id.txtSafetyStatusMessage);
            EnterpriseHelper.SetBackgroundResource(rLayoutMain, Activity, EnterpriseHelper.LightBGDict);

            messageContainer = view.FindViewById<RecyclerView>(Resource.Id.messages_container);
            _layoutManager = new LinearLayoutManager(Activity);
            messageContainer.SetLayoutManager(_layoutManager);

            _editTxtSendMsg = view.FindViewById<EditText>(Resource.Id.edt_send_Message);
            _editTxtSendMsg.SetSelection(_editTxtSendMsg.Text.Length);
            // Plain text with the visible-password variation; keyboards generally offer no word
            // suggestions for that variation.
            _editTxtSendMsg.SetRawInputType(InputTypes.ClassText | InputTypes.TextVariationVisiblePassword);
            // Fires on both gaining and losing focus; for a non-IC user on the Official tab it
            // switches the list to All before they type.
            _editTxtSendMsg.FocusChange += _editTxtSendMsg_Click;
            _imgCamera = view.FindViewById<ImageView>(Resource.Id.img_camera);
            _imgSendButton = view.FindViewById<ImageView>(Resource.Id.img_send_message_btn);
            imgSafetyStatus = view.FindViewById<ImageView>(Resource.Id.imgSafetyStatus);
            bannerImgClose = view.FindViewById<ImageView>(Resource.Id.bannerImgClose);
            bannerImgClose.Click += BannerImgClose_Click;

            rlAll = view.FindViewById<LinearLayout>(Resource.Id.rlAll);
            txtViewCountAll = view.FindViewById<TextView>(Resource.Id.txtViewCountAll);
            txtViewCountOfficial = view.FindViewById<TextView>(Resource.Id.txtViewCountOfficial);
            vOfficial = view.FindViewById<View>(Resource.Id.vOfficial);
            // The Official tab starts selected: its underline is shown and its alpha set to 0.9
            // below, with the All tab dimmed to 0.5.
            vOfficial.Visibility = ViewStates.Visible;
            vAll = view.FindViewById<View>(Resource.Id.vAll);
            rlAll.Click += RlAll_Click;

            tabOffical = view.FindViewById<LinearLayout>(Resource.Id.tabOffical);
            tabOffical.Click += TabOffical_Click;
            btntabOffical = view.FindViewById<Button>(Resource.Id.btntabOffical);
            btntabAll = view.FindViewById<Button>(Resource.Id.btntabAll);

            _LayoutSendMessage = view.FindViewById<LinearLayout>(Resource.Id.layout_send_message);
            relRV = view.FindViewById<RelativeLayout>(Resource.Id.relRV);

            SetViewTypeFace();
            _imgSendButton.Click += _imgSendButton_Click;
            _imgCamera.Click += _imgCamera_Click;
            // 0.9 marks the selected tab and 0.5 the other; TabOffical_Click, RlAll_Click and
            // IsCardHolderOnOfficalTab swap the same two values.
            rlAll.Alpha = 0.5f;
            tabOffical.Alpha = 0.9f;
            mainLayoutOD = view.FindViewById<RelativeLayout>(Resource.Id.rLayoutOccupantLayout);

            // The occupant detail panel fills its parent with no margins; it stays hidden until
            // ChatItemClicked shows it.
            RelativeLayout.LayoutParams layoutParams = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.MatchParent, RelativeLayout.LayoutParams.MatchParent);
            layoutParams.SetMargins(0, 0, 0, 0);
            mainLayoutOD.LayoutParameters = layoutParams;
            txtOccupantName = view.FindViewById<TextView>(Resource.Id.txtOccupantName);
            txtOccupantContact = view.FindViewById<TextView>(Resource.Id.txtOccupantContact);
            txtEmail = view.FindViewById<TextView>(Resource.Id.txtEmail);
            imgOccupant = view.FindViewById<ImageView>(Resource.Id.imgOccupant);
            imgCallUser = view.FindViewById<ImageView>(Resource.Id.imgCallUser);
            imgMessageUser = view.FindViewById<ImageView>(Resource.Id.imgMessageUser);
            imgEmailUser = view.FindViewById<ImageView>(Resource.Id.imgEmailUser);
            tabbedLayout = view.FindViewById<RelativeLayout>(Resource.Id.tabbedLayout);

            // If the input method is active, the window is set to start with the soft keyboard
            // hidden.
            if ((Activity.GetSystemService(Context.InputMethodService) as Android.Views.InputMethods.InputMethodManager).IsActive)
                Activity.Window.SetSoftInputMode(SoftInput.StateHidden);

            // An existing static list is kept so BindInitialChatData can reuse it for the same
            // emergency.
            if (messageListData == null)
            {
                messageListData = new List<GetEmergencyReportInfo>();
            }
            // Both badges stay hidden until a count above zero is found.
            mainLayoutOD.Visibility = ViewStates.Gone;
            txtViewCountOfficial.Visibility = ViewStates.Gone;
            txtViewCountAll.Visibility = ViewStates.Gone;
            BindEvent();
            // Without stored details there is no emergency to show.
            emergencyDetails = SimpleStorage.EditGroup("MkMobileStorage").Get<EmergencyDetails>("EmergencyDetails", null);
            if (emergencyDetails == null)
            {
                DroidUtilities.StartActivity(Android.App.Application.Context, typeof(MainActivity));
                return view;
            }
            notificationTitle = DroidUtilities.GetNotificationResolvedTitle(emergencyDetails, Activity);
            emergencyResolvedMessage = emergencyDetails == null ? "The emergency has been resolved. The GaldarixPresence app will now exit Emergency Mode." : DroidUtilities.GetEmergencyResolvedMessage(emergencyDetails.EmergencyType);
            // Only an emergency that has an id and is not resolved gets the chat and the occupant
            // fetch. Otherwise the resolved alert is shown, and its Ok button leads back to
            // MainActivity.
            if (emergencyDetails != null && !string.IsNullOrWhiteSpace(emergencyDetails.EcGuid) && emergencyDetails.EmergencyStatus != (int)EmergencyStatus.Resolved)
            {
                GetEmergencyType();
                GetOccupantData();
            }
            else
            {
                ShowAlert(Activity, notificationTitle, emergencyResolvedMessage);
            }
            // Applied on every view creation from the stored flag; each poll refreshes the flag
            // and calls this again.
            ShowHideForOneWayCommunication();

            return view;
        }
        /// <summary>
        /// Applies the stored "IsTwoWayCommunication" flag. When it is true nothing changes, so
        /// views hidden by an earlier call stay hidden. Otherwise the tab bar and both underlines
        /// are hidden. A non-IC user also loses the send bar through HideTabs, while an IC user
        /// keeps it.
        /// </summary>
        public static void ShowHideForOneWayCommunication()
        {
            var is2wayComEnabled = SimpleStorage.EditGroup("MkMobileStorage").Get<bool>("IsTwoWayCommunication", false);
            if (is2wayComEnabled) return;
            if (!SimpleStorage.EditGroup("MkMobileStorage").Get<bool>("IsIC", false))
            {
                HideTabs();
            }
            else
            {
                tabbedLayout.Visibility = ViewStates.Gone;
                vOfficial.Visibility = ViewStates.Gone;
                vAll.Visibility = ViewStates.Gone;
            }
        }
        private static void HideTabs()
        {
            tabbedLayout.Visibility = ViewStates.Gone;
            vOfficial.Visibility = ViewStates.Gone;
            vAll.Visibility = ViewStates.Gone;
            _LayoutSendMessage.Visibility = ViewStates.Gone;
            // The margin change is posted to the current activity's UI thread and skipped when
            // that activity is finishing or destroyed.
            if (ApplicationState.CurrentActivity?.IsDestroyed == true || ApplicationState.CurrentActivity?.IsFinishing == true)
                return;
            ApplicationState.CurrentActivity?.RunOnUiThread(() =>
            {
                try
                {
                    RelativeLayout.LayoutParams layoutParams = (RelativeLayout.LayoutParams)relRV.LayoutParameters;
                    // Margins are in pixels: left, top and right become 0 and the bottom becomes
                    // 150.
                    layoutParams.SetMargins(0, 0, 0, 150);
                    relRV.LayoutParameters = layoutParams;
                }
                catch (Exception ex)
                {
                    DroidUtilities.LogAnalytics("HideTabs", ex.Message, LogType.Exception);
                }
            });
        }
        /// <summary>
        /// Closes the building alert banner for this view only; nothing is stored.
        /// </summary>
        private void BannerImgClose_Click(object sender, EventArgs e)
        {
            rlBuildingAlert.Visibility = ViewStates.Gone;
        }
        /// <summary>
        /// Decides how the chat starts for the stored emergency. An all-clear emergency first posts
        /// the initiator details request on a background task and binds the chat only if that
        /// succeeds. Every other type shows the approval popup when its flag is set, or a 5-second
        /// loading dialog otherwise, and then binds the chat directly.
        /// </summary>
        private void GetEmergencyType()
        {
            try
            {
                // Repeats OnCreateView's check, so a direct call also ends in the resolved alert.
                if (emergencyDetails == null || string.IsNullOrWhiteSpace(emergencyDetails.EcGuid) || emergencyDetails.EmergencyStatus == (int) EmergencyStatus.Resolved)
                {
                    ShowAlert(Activity, notificationTitle, emergencyResolvedMessage);
                    return;
                }
                if (emergencyDetails.EmergencyType == (int)EmergencyType.AllClear)
                {

                    // StartNew with an async lambda returns once the lambda reaches its first
                    // await. Nothing waits for it, and its own catch and finally blocks handle
                    // errors and the loading dialog.
                    Task.Factory.StartNew(async () =>
                    {
                        try
                        {
                            DroidUtilities.ShowLoading(Activity, new TimeSpan(10), null);
                            // On a network failure the chat is not bound from here, so no fetch
                            // starts on this path; the alert title is the app name for the current
                            // enterprise.
                            if (!ApplicationStartup.objNetworkHelper.IsNetworkConnected())
                            {
                                DroidUtilities.HideCurrentDialog(Activity);
                                Activity.RunOnUiThread(() =>
                                {
                                    DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.app_name), Activity?.GetString(Resource.String.network_error));
                                });
                                return;
                            }
                            if (!await ApplicationStartup.objNetworkHelper.IsSiteReachable())
                            {
                                DroidUtilities.HideCurrentDialog(Activity);
                                Activity.RunOnUiThread(() =>
                                {
                                    DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.app_name), Activity?.GetString(Resource.String.network_error));
                                });
                                return;
                            }
                            EmergencyInitiatorDetailsRequest detailsRequest = new EmergencyInitiatorDetailsRequest
                            {
                                EmergencyId = new Guid(emergencyDetails.EcGuid)
                            };
                            ServiceResponse < EmergencyInitiatorDetailsResponse > response = ServiceHelper.PostEmergencyInitiatorDetails(Android.App.Application.Context, detailsRequest);
                            DroidUtilities.HideCurrentDialog(Activity);
                            // A null response ends the task; the finally block still hides the
                            // loading dialog.
                            if (response == null)
                                return;
                            if (response.IsSuccess)
                            {
                                if (emergencyDetails?.IsNeedToShowEmergencyDetailPopup == true)
                                {
                                    ShowEmergencyApprovalPopup(emergencyDetails.AdditionalInfo);
                                }
                                // The null-conditional skips binding when the fragment is no
                                // longer attached.
                                Activity?.RunOnUiThread(() => BindInitialChatData());
                            }
                            else
                            {
                                Activity.RunOnUiThread(() =>
                                {
                                    DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.app_name), response.Message);
                                });
                            }
                        }
                        catch (Exception ex)
                        {
                            DroidUtilities.LogAnalytics("OnEmgReportedPopupClick", ex.StackTrace + " " + ex.Message, LogType.Exception);
                        }
                        finally
                        {
                            DroidUtilities.HideCurrentDialog(Activity);
                        }
                    });

                }
                else
                {
                    if (emergencyDetails?.IsNeedToShowEmergencyDetailPopup == true)
                    {
                        // The details are stored before the popup; ShowEmergencyApprovalPopup
                        // clears the flag and stores them again once its dialog is shown.
                        SimpleStorage.EditGroup("MkMobileStorage").Put("EmergencyDetails", emergencyDetails);
                        ShowEmergencyApprovalPopup(emergencyDetails.AdditionalInfo);
                    }
                    else
                    {
                        DroidUtilities.ShowLoading(Activity, TimeSpan.FromSeconds(5), null);
                    }

                    BindInitialChatData();
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("OnEmgReportedPopupClick", ex.StackTrace + " " + ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Shows the emergency type, building and additional text in a dialog that closes itself
        /// after Constants.EmergencyPopupTime milliseconds. The poll calls this on every successful
        /// fetch. An empty message does nothing. When the building is not found among the stored
        /// BuildingLocations, the flag stays set and the next call tries again.
        /// </summary>
        private void ShowEmergencyApprovalPopup(string defaultMessage = "")
        {
            if (string.IsNullOrEmpty(defaultMessage)) return;
            Activity.RunOnUiThread(() =>
            {
                try
                {
                    // Checked inside the UI-thread action, so once a queued popup has shown and
                    // cleared the flag, the actions queued by later polls return here.
                    if (!emergencyDetails.IsNeedToShowEmergencyDetailPopup)
                    {
                        return;
                    }
                    AlertDialog.Builder alert = new AlertDialog.Builder(Activity);
                    View customView = LayoutInflater.FromContext(Activity).Inflate(Resource.Layout.emergency_approval_alert, null);
                    // These fields are overwritten each time the dialog is built; the close
                    // handler and the delayed dismissal act on the latest dialog.
                    alertTypeImage = customView.FindViewById<ImageView>(Resource.Id.alertTypeImage);
                    alertDialogClose = customView.FindViewById<ImageView>(Resource.Id.alertDialogClose);
                    alertTypeText = customView.FindViewById<TextView>(Resource.Id.alertTypeText);
                    alertTypeLocation = customView.FindViewById<TextView>(Resource.Id.alertTypeLocation);
                    txtAdditionlInfo = customView.FindViewById<TextView>(Resource.Id.txtAdditionalInfo);
                    alertDialogClose.Click += AlertDialogClose_Click;
                    SetEmergencyViewTypeFace();
                    alert.SetView(customView);
                    emergencyAlertDialog = alert.Create();

                    // Reads the stored building list through the application context rather than
                    // the Activity.
                    SimpleStorage.SetContext(Android.App.Application.Context);
                    var savedBuildingInfo = SimpleStorage.EditGroup("MkMobileStorage").Get<List<BuildingLocations>>("BuildingLocations", new List<BuildingLocations>());
                    if (savedBuildingInfo == null)
                        return;
                    var buildingDetails = savedBuildingInfo.FirstOrDefault(x => x.BuildingId == emergencyDetails.BuildingId);
                    if (buildingDetails == null)
                        return;
                    // For building number 7 the line reads "(7) " followed by the stored address.
                    alertTypeLocation.Text = $"({buildingDetails.BuildingNumber}) {buildingDetails.BuildingAddress}";
                    alertTypeImage.SetImageResource(DroidUtilities.GetEmergencyImageName(emergencyDetails.EmergencyType));
                    // Reads as the emergency name followed by " Reported at:", with the location
                    // line beneath it.
                    alertTypeText.Text = $"{DroidUtilities.GetEmergencyName(emergencyDetails.EmergencyType)} Reported at:";
                    txtAdditionlInfo.Text = defaultMessage;
                    emergencyAlertDialog.Show();

                    // PostDelayed takes milliseconds; the runnable checks that the Activity still
                    // exists before dismissing.
                    new Android.OS.Handler(Android.OS.Looper.MainLooper).PostDelayed(new Java.Lang.Runnable(() =>
                    {
                        try
                        {
                            if (Activity == null || Activity.IsDestroyed)
                                return;
                            if (emergencyAlertDialog != null && emergencyAlertDialog.IsShowing)
                            {
                                emergencyAlertDialog.Dismiss();
                            }
                        }
                        catch (Exception ex)
                        {
                            DroidUtilities.LogAnalytics("ShowEmergencyApprovalPopup-PostDelayed", ex.Message, LogType.Exception);
                        }
                    }), alraVo.Common.Constants.EmergencyPopupTime);
                    // Cleared only after Show and then persisted, so a new fragment instance that
                    // reads the stored details will not show the popup again.
                    emergencyDetails.IsNeedToShowEmergencyDetailPopup = false;
                    SimpleStorage.EditGroup("MkMobileStorage").Put("EmergencyDetails", emergencyDetails);

                }
                catch (Exception ex)
                {
                    DroidUtilities.LogAnalytics("ShowEmergencyApprovalPopup", ex.Message, LogType.Exception);
                }
            });
        }

        ImageView alertTypeImage, alertDialogClose;
        TextView alertTypeText, alertTypeLocation;
        AlertDialog emergencyAlertDialog;
        TextView txtAdditionlInfo;
        /// <summary>
        /// Hide keeps the dialog object; the delayed runnable may still dismiss it later.
        /// </summary>
        private void AlertDialogClose_Click(object sender, EventArgs e)
        {
            emergencyAlertDialog.Hide();
        }

        /// <summary>
        /// Runs on focus change, not on a click.
        /// </summary>
        private void _editTxtSendMsg_Click(object sender, EventArgs e)
        {
            IsCardHolderOnOfficalTab();
        }
        /// <summary>
        /// A non-IC user who starts typing or taking a photo on the Official tab is moved to All;
        /// IC users and users already on All see no change.
        /// </summary>
        private void IsCardHolderOnOfficalTab()
        {
            if (!isIC && MessagesAdapter.IsOffical)
            {
                rlAll.Alpha = 0.9f;
                tabOffical.Alpha = 0.5f;
                IsOffical = false;
                MessagesAdapter.IsOffical = false;
                ChatAdapter.NotifyDataSetChanged();
            }
        }

        /// <summary>
        /// IsAppBackground is cleared before arming because SetActiveShooterReportInfoTimer pauses
        /// the timer instead of arming it while that flag is true.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume(); 
            try
            {

                ActiveShooterActivity.IsAppBackground = false;
                SetActiveShooterReportInfoTimer();
            }
            catch (Exception ex)
            {

                Android.Util.Log.Debug("Error", ex.Message);
            }
        }
        /// <summary>
        /// Ends polling for this instance and hides the keyboard.
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();
            try
            {
                DismissKeyboard();
                DisposeTimer();
            }
            catch (Exception ex)
            {
                Android.Util.Log.Debug("Error", ex.Message);
            }
        }
        /// <summary>
        /// Clearing IsNeedToSetEMCTimer first stops a poll already in flight from rearming the
        /// timer. The adapter is reset to the Official tab for the next screen. The timer is
        /// disposed and dropped under the same lock that SetActiveShooterReportInfoTimer uses.
        /// </summary>
        private void DisposeTimer()
        {
            try
            {
                IsNeedToSetEMCTimer = false;
                MessagesAdapter.IsOffical = true;
                lock (lockobject)
                {
                    if (getDataTimer != null)
                    {
                        getDataTimer.Dispose();
                        getDataTimer = null;
                    }
                }
            }
            catch (Exception ex)
            {
                Android.Util.Log.Debug("Error", ex.Message);
            }
        }
        /// <summary>
        /// Handles the camera result. On success the photo at App._file is announced to the media
        /// scanner and loaded scaled into App.bitmap, and the captured-image fragment replaces the
        /// current one on the back stack. On cancel this screen is shown again.
        /// CommitAllowingStateLoss lets the transaction go through even if the result arrives after
        /// the activity saved its state.
        /// </summary>
        public override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            try
            {
                base.OnActivityResult(requestCode, resultCode, data);

                if (requestCode == Camera_Request_Code && resultCode == Result.Ok)
                {
                    // Asks the system media scanner to index the new file so it appears in
                    // galleries.
                    Intent mediaScanIntent = new Intent("android.intent.action.MEDIA_SCANNER_SCAN_FILE");
                    Android.Net.Uri contentUri = Android.Net.Uri.FromFile(App._file);
                    mediaScanIntent.SetData(contentUri);
                    Activity.SendBroadcast(mediaScanIntent      );
                    // Scaled to the 200 by 200 bounds passed to BitmapHelpers instead of keeping
                    // the full-size photo.
                    App.bitmap = BitmapHelpers.LoadAndResizeBitmap(App._file.Path, 200, 200);
                    // The activity's static instance is created when missing, so the fragment
                    // shown below always exists.
                    if (ActiveShooterActivity.captureImageFragment == null)
                        ActiveShooterActivity.captureImageFragment = new CapturedImageFragment();

                    var fragmentTrasanction = ParentFragmentManager.BeginTransaction();
                    // Hides whichever fragment the activity records as current, then records the
                    // new one so the next transaction hides it.
                    fragmentTrasanction.Hide(ActiveShooterActivity.mcurrentFragment);
                    fragmentTrasanction.Show(ActiveShooterActivity.captureImageFragment);
                    fragmentTrasanction.AddToBackStack(null);
                    fragmentTrasanction.CommitAllowingStateLoss();
                    ActiveShooterActivity.mcurrentFragment = ActiveShooterActivity.captureImageFragment;
                    CapturedImageFragment.ShowImage();
                    ActiveShooterActivity.SetFooter(2);
                }
                if (requestCode == Camera_Request_Code && resultCode == Result.Canceled)
                {
                    if (ActiveShooterActivity.liveUpdateFragment == null)
                        ActiveShooterActivity.liveUpdateFragment = new LiveUpdatesFragment();
                    var fragmentTrasanction = ParentFragmentManager.BeginTransaction();
                    fragmentTrasanction.Hide(ActiveShooterActivity.mcurrentFragment);
                    fragmentTrasanction.Show(ActiveShooterActivity.liveUpdateFragment);
                    fragmentTrasanction.AddToBackStack(null);
                    fragmentTrasanction.CommitAllowingStateLoss();
                    ActiveShooterActivity.mcurrentFragment = ActiveShooterActivity.liveUpdateFragment;
                }
            }
            catch (Exception ex)
            {
                Android.Util.Log.Debug("Error", ex.Message);
            }
        }
        /// <summary>
        /// Handles the send button in two modes. For an IC user in repost mode it approves the
        /// selected report: it needs text or an image, disables the button until MessageRepost
        /// finishes, and marks the item Approved with an "Approving" placeholder date. Otherwise it
        /// builds a new message with a client-made report id and adds it to the list at once. It
        /// then posts the message with the same id, so later polls recognise the server copy and
        /// skip it.
        /// </summary>
        private void _imgSendButton_Click(object sender, EventArgs e)
        {
            try
            {
                SimpleStorage.SetContext(Activity);
                if (isIC && MessagesAdapter.IsMessageRepost)
                {
                    if (string.IsNullOrWhiteSpace(_editTxtSendMsg.Text) && string.IsNullOrWhiteSpace(MessagesAdapter.getEmergencyReportInfo.ImageName))
                    {
                        return;
                    }
                    _imgSendButton.Clickable = false;
                    // Click handlers run on the UI thread, where RunOnUiThread executes the action
                    // at once, so the item carries the typed text before MessageRepost reads and
                    // clears the box.
                    Activity.RunOnUiThread(() =>
                    {
                        try
                        {
                            // IndexOf of a missing item gives -1, which makes the indexer throw;
                            // the catch logs it and the repost still goes ahead.
                            var index = messageListData.IndexOf(messageListData.FirstOrDefault(x => x.EmergencyReportId == MessagesAdapter.getEmergencyReportInfo.EmergencyReportId));
                            messageListData[index].Status = EmergencyReportStatus.Approved;
                            messageListData[index].TextMessage = _editTxtSendMsg.Text;
                            messageListData[index].LastUpdateDate = "Approving";
                            ChatAdapter.NotifyItemChanged(index);
                        }
                        catch (Exception ex)
                        {
                            DroidUtilities.LogAnalytics("_imgSendButton_Click:UI Thread", ex.Message, LogType.Exception);
                        }
                    });
                    // Not awaited; MessageRepost's finally block re-enables the button and leaves
                    // repost mode.
                    MessageRepost(MessagesAdapter.getEmergencyReportInfo);
                }
                else
                {
                    string message = _editTxtSendMsg.Text;
                    if (string.IsNullOrWhiteSpace(message))
                        return;

                    string firstName = SimpleStorage.EditGroup("MkMobileStorage").Get<string>("UserFirstName", string.Empty);
                    string lastName = SimpleStorage.EditGroup("MkMobileStorage").Get<string>("UserLastName", string.Empty);
                    // Without stored details the message goes out with an empty EcGuid.
                    EmergencyDetails emg = SimpleStorage.EditGroup("MkMobileStorage").Get<EmergencyDetails>("EmergencyDetails", null);
                    string ecGuid = string.Empty;
                    if (emg != null)
                    {
                        ecGuid = emg.EcGuid;
                    }

                    // PostDataOnChat sends the same id to the server; handleEmergencyMessages
                    // drops incoming items whose id is already in messageListData.
                    string emergencyReportId = Guid.NewGuid().ToString();

                    chatMessage = new GetEmergencyReportInfo
                    {
                        EcGuid = ecGuid,
                        EmergencyReportId = emergencyReportId,
                        FirstName = firstName,
                        LastName = lastName,
                        TextMessage = message,
                        IsIc = isIC,
                        IsSender = true,
                        LastUpdateDate = ApplicationStartup.objLiveUpdateFraagmentHelper.GetChatMessageDate()
                    };
                    Activity.RunOnUiThread(() =>
                    {
                        try
                        {
                            // Uses the same lock the poll holds while it schedules its merge.
                            // Insertion is notified at Count - 1 after the add: with 4 items, the
                            // new one lands at position 4 of 5.
                            lock (emcMessageLocker)
                            {
                                MessagesAdapter._chatMessages.Add(chatMessage);
                                ChatAdapter.NotifyItemInserted(MessagesAdapter._chatMessages.Count - 1);
                                int count = MessagesAdapter._chatMessages.Count() - 1;
                                _layoutManager.ScrollToPosition(count);
                                _editTxtSendMsg.Text = string.Empty;
                            }
                        }
                        catch (Exception ex)
                        {
                            DroidUtilities.LogAnalytics("_imgSendButton_Click", ex.Message, LogType.Exception);
                        }
                    });

                    // Fire-and-forget; the message stays in the list whatever the server answers.
                    PostDataOnChat(message, null, emergencyReportId);
                    ApplicationStartup.objLiveUpdateFraagmentHelper.PostStatusMessage(this);

                }

            }
            catch (Exception ex)
            {
                Android.Util.Log.Debug("Error", ex.Message);
                DroidUtilities.LogAnalytics("_imgSendButton_Click", ex.Message, LogType.Exception);

            }
        }

        /// <summary>
        /// Requests camera permission through PermissionHelper and opens the camera only when
        /// permission is already granted; otherwise the method stops here. A non-IC user is first
        /// moved to the All tab.
        /// </summary>
        private void _imgCamera_Click(object sender, EventArgs e)
        {
            try
            {
                IsCardHolderOnOfficalTab();

                List<string> permission = new List<string>
                {
                    Android.Manifest.Permission.Camera
                };
                PermissionHelper.PermissionPopup(Activity, alraVo.Common.PermissionRequestCode.Request_Code_Camera, permission, this);

                if (Android.App.Application.Context?.CheckSelfPermission(Android.Manifest.Permission.Camera) != Android.Content.PM.Permission.Granted)
                    return;
                StartLiveFragCam();
            }
            catch (Exception ex)
            {
                Android.Util.Log.Debug("Error", ex.Message);
            }
        }

        /// <summary>
        /// Pauses polling while the camera is open, leaves repost mode, prepares the picture
        /// directory and launches the capture intent with the output file's URI. The timer is not
        /// rearmed here; a later SetActiveShooterReportInfoTimer call, such as the one in OnResume,
        /// arms it again.
        /// </summary>
        public void StartLiveFragCam()
        {
            try
            {
                if (getDataTimer != null)
                { getDataTimer.Change(-1, -1); }

                MessagesAdapter.IsMessageRepost = false;
                CreateDirectoryForImages();
                Intent intent = new Intent(Android.Provider.MediaStore.ActionImageCapture);
                // Uses the fixed name "myPhoto_ActiveShooter.jpg", so every capture writes to the
                // same path.
                App._file = new Java.IO.File(App._dir, string.Format("myPhoto_{0}.jpg", "ActiveShooter"));
                Android.Net.Uri photoUri = DroidUtilities.GetUri(Activity, App._file);
                // Without a URI there is no file to hand to the camera, so nothing is launched.
                if (photoUri == null)
                    return;
                intent.PutExtra(MediaStore.ExtraOutput, photoUri);
                StartActivityForResult(intent, Camera_Request_Code);
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("StartLiveFragCam", ex.Message, LogType.Exception);
            }

        }

        /// <summary>
        /// Points App._dir at a "GaldarixPresence" folder under the app's external Pictures
        /// directory. It creates the folder when missing and otherwise deletes and recreates it.
        /// </summary>
        private void CreateDirectoryForImages()
        {
            try
            {
                App._dir = new Java.IO.File(
                Application.Context.GetExternalFilesDir(Android.OS.Environment.DirectoryPictures), "GaldarixPresence");
                if (!App._dir.Exists())
                {
                    App._dir.Mkdirs();
                }
                else
                {
                    App._dir.Delete();
                    App._dir.Mkdirs();
                }
            }
            catch (Exception ex)
            {

                Android.Util.Log.Debug("Error", ex.Message);
            }
        }
        /// <summary>
        /// Applies the Avenir weights to the input box, banner text, badges and tab buttons.
        /// </summary>
        private void SetViewTypeFace()
        {
            DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Book, _editTxtSendMsg);
            DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Medium, txtSafetyStatusMessage);
            DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Heavy, txtViewCountOfficial);
            DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Heavy, txtViewCountAll);
            DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Heavy, btntabOffical);
            DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Heavy, btntabAll);
        }
        private void SetEmergencyViewTypeFace()
        {
            DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Heavy, alertTypeText);
            DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Medium, txtAdditionlInfo);
        }

        /// <summary>
        /// Selects Official. Focus is cleared first: the focus handler may move a non-IC user to
        /// All, and the assignments after it set Official again either way. The list is then
        /// refreshed and scrolled to the newest item, or to 0 when it is empty.
        /// </summary>
        private void TabOffical_Click(object sender, EventArgs e)
        {
            try
            {
                _editTxtSendMsg.ClearFocus();
                rlAll.Alpha = 0.5f;
                tabOffical.Alpha = 0.9f;
                vOfficial.Visibility = ViewStates.Visible;
                vAll.Visibility = ViewStates.Gone;
                IsOffical = true;
                MessagesAdapter.IsOffical = true;
                ChatAdapter.NotifyDataSetChanged();

                Activity.RunOnUiThread(() =>
                {
                    int count = MessagesAdapter._chatMessages == null || MessagesAdapter._chatMessages.Count() == 0 ? 0 : MessagesAdapter._chatMessages.Count() - 1;
                    _layoutManager.ScrollToPosition(count);
                });
            }
            catch (Exception ex)
            {
                Android.Util.Log.Debug("LiveUpdatesFragment", "---TabOfficial_Click---" + ex.Message);
            }
        }

        /// <summary>
        /// Selects All. IsOffical is already false when focus is cleared here, so the focus handler
        /// changes nothing.
        /// </summary>
        private void RlAll_Click(object sender, EventArgs e)
        {
            try
            {
                rlAll.Alpha = 0.9f;
                tabOffical.Alpha = 0.5f;
                vOfficial.Visibility = ViewStates.Gone;
                vAll.Visibility = ViewStates.Visible;
                IsOffical = false;
                MessagesAdapter.IsOffical = false;
                _editTxtSendMsg.ClearFocus();
                ChatAdapter.NotifyDataSetChanged();

                Activity.RunOnUiThread(() =>
                {
                    int count = MessagesAdapter._chatMessages == null || MessagesAdapter._chatMessages.Count() == 0 ? 0 : MessagesAdapter._chatMessages.Count() - 1;
                    _layoutManager.ScrollToPosition(count);
                });
            }
            catch (Exception ex)
            {
                Android.Util.Log.Debug("LiveUpdatesFragment", "---RlAll_Click---" + ex.Message);
            }
        }

        /// <summary>
        /// Runs one poll. A network or reachability failure rearms the timer for another try in 5
        /// seconds, while a detached Activity ends polling without rearming. The rest runs on a
        /// background task: it checks that the emergency is still active, fetches items since
        /// shortly before the newest known date, and applies the two-way flag. It then shows the
        /// resolved alert or merges new items and rearms. Any exception also rearms the timer.
        /// </summary>
        private async Task GetActiveShooterReportInfoData()
        {
            try
            {
                if (!ApplicationStartup.objNetworkHelper.IsNetworkConnected())
                {
                    DroidUtilities.HideCurrentDialog(Activity);
                    SetActiveShooterReportInfoTimer();
                    return;
                }

                if (Activity == null)
                    return;
               

                if (!await ApplicationStartup.objNetworkHelper.IsSiteReachable())
                {
                    DroidUtilities.HideCurrentDialog(Activity);
                    SetActiveShooterReportInfoTimer();
                    return;
                }
               
               
                await Task.Factory.StartNew(() =>
                {
                    SimpleStorage.SetContext(Android.App.Application.Context);
                    // Requires Active status; any other status, a missing id or missing details
                    // ends polling with the resolved alert.
                    if (emergencyDetails == null || string.IsNullOrWhiteSpace(emergencyDetails.EcGuid) || emergencyDetails.EmergencyStatus != (int)EmergencyStatus.Active)
                    {
                        ShowAlert(Activity, notificationTitle, emergencyResolvedMessage);
                        return;
                    }

                    // Same stale-list check as BindInitialChatData; the null-conditional covers a
                    // null first element.
                    if (messageListData != null && messageListData.Any())
                    {
                        if (messageListData[0]?.EcGuid != emergencyDetails.EcGuid)
                        {
                            messageListData = new List<GetEmergencyReportInfo>();
                        }
                    }
                    List<GetEmergencyReportInfo> chatList = new List<GetEmergencyReportInfo>();
                    GetEmergencyReportInfo lastItem = null;

                    // Candidates exclude the chat-bot banner, which has an empty id, and messages
                    // still marked "Sending".
                    chatList = messageListData.FindAll(x => !string.IsNullOrWhiteSpace(x.EmergencyReportId) && x.LastUpdateDate != "Sending" && DateTime.TryParse(x.LastUpdateDate, out _));


                    if (chatList != null && chatList.Any())
                    {
                        // LastUpdateDate is parsed with Convert.ToDateTime, so every candidate
                        // must hold a parseable date. Items whose date does not parse, such as an
                        // "Approving" placeholder, are left out of the candidates above.
                        lastItem = chatList.OrderByDescending(x => Convert.ToDateTime(x.LastUpdateDate)).FirstOrDefault();
                    }
                    

                    string lastUpdateTime = string.Empty;
                    if (lastItem != null)
                    {
                        DateTime lastUpdateDate = Convert.ToDateTime(lastItem.LastUpdateDate);
                        // Requests a window that starts 3 minutes before the newest known item;
                        // for example, a newest item at 10:15:00 gives 10:12:00. Items already
                        // shown are then filtered by id in handleEmergencyMessages.
                        lastUpdateDate = lastUpdateDate.AddMinutes(-3);
                        // Any space in the formatted value, such as one between date and time,
                        // becomes "T".
                        lastUpdateTime = lastUpdateDate.ToString(alraVo.Common.Constants.DateFormat).Replace(" ", "T");
                    }
                    else
                    {
                        // A null time requests the full history; handleEmergencyMessages also uses
                        // it to decide whether to add the first-fetch bot message.
                        lastUpdateTime = null;
                    }
                    // The loading dialog appears only on a first fetch into an empty list when no
                    // approval popup is pending.
                    if (messageListData?.Count() == 0 && emergencyDetails.IsNeedToShowEmergencyDetailPopup == false)
                        Activity.RunOnUiThread(() => DroidUtilities.ShowLoading(Activity, TimeSpan.FromSeconds(8), null));

                    var response = ServiceHelper.GetEmergencyReportInfo(Android.App.Application.Context, lastUpdateTime, emergencyDetails.EcGuid);
                    DroidUtilities.HideCurrentDialog(Activity);
                    // A failed or empty response just schedules the next try.
                    if (response == null || !response.IsSuccess || response.Data == null)
                    {
                        SetActiveShooterReportInfoTimer();
                        return;
                    }

                    ActiveShooterReportInfoOneWayCommunicationCheck(response);
                    // A resolved status ends polling: the server text becomes the alert body, and
                    // the timer is not rearmed.
                    if (response.Data.EmergencyStatus == EmergencyStatus.Resolved)
                    {
                        emergencyResolvedMessage = response.Data.DefaultEmergencyTextMessage;
                        ShowAlert(Activity, notificationTitle, emergencyResolvedMessage);
                        return;
                    }
                    // After the popup's first show, the actions queued by later calls return
                    // early. handleEmergencyMessages may rearm the timer itself, which only resets
                    // the 5-second due time before the call below resets it again.
                    lock (emcMessageLocker)
                    {
                        ShowEmergencyApprovalPopup(response.Data.DefaultEmergencyTextMessage);
                        handleEmergencyMessages(response, lastUpdateTime);
                    }

                    SetActiveShooterReportInfoTimer();
                });
            }
            catch (Exception ex)
            {
                DroidUtilities.HideCurrentDialog(Activity);
                SetActiveShooterReportInfoTimer();
                DroidUtilities.LogAnalytics("GetActiveShooterReportInfo", ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Turns the server's EnableLiveUpdatesForCardHolder value into the stored two-way flag by
        /// testing it for the Instant permission, then reapplies the tab and send-bar visibility.
        /// </summary>
        private void ActiveShooterReportInfoOneWayCommunicationCheck(ServiceResponse<GetEmergencyInfoResponse> response)
        {
            var isLiveUpdatesEnabled= alraVo.Common.Utilities.EmergencyLiveUpdatesPermission(response.Data.EnableLiveUpdatesForCardHolder, alraVo.Common.EmergencyLiveUpdatePermission.Instant);
            SimpleStorage.EditGroup("MkMobileStorage").Put<bool>("IsTwoWayCommunication", isLiveUpdatesEnabled);
            ShowHideForOneWayCommunication();
        }

        /// <summary>
        /// Makes the same service call the poll makes inline, for a given timestamp and emergency
        /// id.
        /// </summary>
        private ServiceResponse<GetEmergencyInfoResponse> GetEmergencyResponse(string lastupdateTime, string emergencyDetailsGuid)
        {
            return ServiceHelper.GetEmergencyReportInfo(Android.App.Application.Context, lastupdateTime, emergencyDetailsGuid);
        }
        /// <summary>
        /// Merges one poll result. Non-IC users keep only approved items and their own, and the
        /// rest are sorted oldest first. On a full fetch into an empty list the helper adds a bot
        /// banner. Items whose id is already bound are dropped, and local items still "Sending" or
        /// with status None are refreshed from their server copies. Each remaining item is appended
        /// on the UI thread. Example: local A and B (B "Sending") with server A, B, C gives B
        /// updated in place and C appended.
        /// </summary>
        private void handleEmergencyMessages(ServiceResponse<GetEmergencyInfoResponse> response, string lastupdateTime)
        {            
            if (!isIC)
            {
                response.Data.GetEmergencyReportInfo = response.Data.GetEmergencyReportInfo?.FindAll(x => x.Status == EmergencyReportStatus.Approved || x.IsSender);
            }
            // Convert.ToDateTime throws on a date it cannot parse; the poll's catch logs that and
            // rearms the timer.
            var chatList = response.Data.GetEmergencyReportInfo?.OrderBy(x => Convert.ToDateTime(x.LastUpdateDate)).ToList();
            if (string.IsNullOrWhiteSpace(lastupdateTime)
                && (messageListData == null || messageListData.Count == 0)
                )
            {
                // For an active-shooter emergency with no server text, the banner reads "Active
                // Shooter".
                string defaultMsg = (emergencyDetails.EmergencyType == (int)EmergencyType.ActiveShooter &&
                                    string.IsNullOrWhiteSpace(response.Data.DefaultEmergencyTextMessage)) ? "Active Shooter"
                                    : response.Data.DefaultEmergencyTextMessage;
                ApplicationStartup.objLiveUpdateFraagmentHelper.SetChatBotMessage(this, lastupdateTime, defaultMsg, emergencyDetails);
            }
            if (chatList == null || chatList.Count == 0)
            {
                SetActiveShooterReportInfoTimer();
                return;
            }
            List<string> bindedRptIds = new List<string>();
            bindedRptIds = messageListData.Select(y => y.EmergencyReportId.ToString()).ToList();
            // Removes ids already bound, including the client-made ids of messages this user sent.
            chatList = chatList.FindAll(x => !bindedRptIds.Contains(x.EmergencyReportId.ToString()));
            List<string> needToUpdateRptIds = new List<string>();
            // The server versions of these pending items are looked up in the full response, not
            // in the filtered chatList.
            needToUpdateRptIds = messageListData.FindAll(y => y.LastUpdateDate == "Sending" || y.Status == EmergencyReportStatus.None)?
                .Select(x => x.EmergencyReportId)?.ToList();

            if (needToUpdateRptIds!= null && needToUpdateRptIds.Count>0)
            {
                List<GetEmergencyReportInfo> listToUpdate = response.Data.GetEmergencyReportInfo.FindAll(x => needToUpdateRptIds.Contains(x.EmergencyReportId.ToString()));
                UpdateChatMessages(chatList, listToUpdate);
            }
            if (chatList == null || !chatList.Any())
            {
                SetActiveShooterReportInfoTimer();
                return;
            }
            // The foreach variable is fresh on each pass, so each queued action adds its own item.
            foreach (var item in chatList)
            {
                if (MessagesAdapter._chatMessages == null) MessagesAdapter._chatMessages = new List<GetEmergencyReportInfo>();

                // Finding an item already in the adapter list ends the whole merge and rearms the
                // timer.
                if (MessagesAdapter._chatMessages.Any() && MessagesAdapter._chatMessages.Contains(item))
                {
                    SetActiveShooterReportInfoTimer();
                    return;
                }

                Activity.RunOnUiThread(() =>
                {
                    try
                    {
                        MessagesAdapter._chatMessages.Add(item);
                        ChatAdapter.NotifyItemInserted(MessagesAdapter._chatMessages.Count - 1);

                        int count = MessagesAdapter._chatMessages == null || MessagesAdapter._chatMessages.Count() == 0 ? 0 : MessagesAdapter._chatMessages.Count() - 1;
                        _layoutManager.ScrollToPosition(count);

                        // Badge counts are recomputed from the adapter list after each insert.
                        SetMessageCount();
                    }
                    catch (Exception ex)
                    {
                        DroidUtilities.LogAnalytics("handleEmergencyMessages", ex.Message, LogType.Exception);
                    }
                });
            }
        }
        /// <summary>
        /// Schedules the next poll 5 seconds out. It does nothing when detached or after
        /// DisposeTimer, and it disposes the timer when the emergency is no longer active. While
        /// the app is in the background it pauses the timer instead of arming it. Each poll ends by
        /// calling this, so the timer fires 5 seconds after the latest arming.
        /// </summary>
        public void SetActiveShooterReportInfoTimer()
        {
            if (Activity == null)
                return;
            if (!IsNeedToSetEMCTimer)
            {
                return; 
            }

            if (emergencyDetails == null || string.IsNullOrWhiteSpace(emergencyDetails.EcGuid) || emergencyDetails.EmergencyStatus != (int)EmergencyStatus.Active)
            {
                DisposeTimer();
                return;
            }
            lock (lockobject)
            {
                try
                {
                    if (ActiveShooterActivity.IsAppBackground)
                    {
                        if (getDataTimer != null) { getDataTimer.Change(-1, -1); };
                        return;
                    }
                    if (getDataTimer == null)
                    {
                        // A 5000 ms due time with an Infinite period gives one callback per
                        // arming.
                        getDataTimer = new System.Threading.Timer(GetDataTimerTick, null, 5000, System.Threading.Timeout.Infinite);
                    }
                    else
                    {
                        getDataTimer.Change(5000, System.Threading.Timeout.Infinite);
                    }
                }
                catch (Exception ex)
                {
                    Android.Util.Log.Debug("Error", ex.Message);
                }
            }
        }
        /// <summary>
        /// Lets other code pause polling without disposing the timer; a later
        /// SetActiveShooterReportInfoTimer call can rearm the same instance.
        /// </summary>
        public static void ResetEMCReportInfoTimer()
        {
            if (getDataTimer == null)
            {
                return;
            }

            lock (getDataTimer)
            {
                try
                { 
                    if (getDataTimer != null) { getDataTimer.Change(-1, -1); }
                }
                catch (Exception ex)
                {
                    Android.Util.Log.Debug("Error", ex.Message);
                }
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread; the returned Task is discarded, and the poll handles its
        /// own errors.
        /// </summary>
        private void GetDataTimerTick(object state)
        {           
            GetActiveShooterReportInfoData();
        }

        /// <summary>
        /// Recounts both badges from the adapter list with the same rules as BindInitialChatData. A
        /// badge is shown or updated only when its count is above zero; nothing here hides it.
        /// Example: 3 IC and 2 non-IC messages from others give "(3)" and "(5)".
        /// </summary>
        private void SetMessageCount()
        {
            
                int totalOfficialMsg = MessagesAdapter._chatMessages.Count(a => a.IsIc && !a.IsSender && !string.IsNullOrEmpty(a.EmergencyReportId));
                int totalMsg = MessagesAdapter._chatMessages.Count(a => !a.IsSender && !string.IsNullOrEmpty(a.EmergencyReportId));
                if (totalOfficialMsg > 0)
                {
                    txtViewCountOfficial.Visibility = ViewStates.Visible;
                    txtViewCountOfficial.Text = String.Format("({0})", totalOfficialMsg.ToString());
                }

                if (MessagesAdapter._chatMessages.Count(a => !a.IsSender && !string.IsNullOrEmpty(a.EmergencyReportId)) > 0)
                {
                    txtViewCountAll.Visibility = ViewStates.Visible;
                    txtViewCountAll.Text = String.Format("({0})", totalMsg.ToString());
                 }
        }

        /// <summary>
        /// Adds one chat-bot banner: an approved item with an empty report id, named "** DRILL ONLY
        /// **" in drill mode or after the emergency otherwise. If any item already has a blank
        /// report id, a banner is taken to exist and nothing is added.
        /// </summary>
        private void SetChatBotMessage(string lastupdateTime, List<GetEmergencyReportInfo> chatMessages, string defaultEmergencyTextMessage)
        {
            if (MessagesAdapter._chatMessages.Any(chat => string.IsNullOrWhiteSpace(chat.EmergencyReportId)))
            {
                return;
            }
            Activity.RunOnUiThread(() =>
            {
                try
                {
                    var chatMessage = new GetEmergencyReportInfo
                    {
                        EcGuid = emergencyDetails.EcGuid,
                        EmergencyReportId = string.Empty,
                        TextMessage = defaultEmergencyTextMessage,
                        Status = EmergencyReportStatus.Approved,
                        FirstName = DroidUtilities.CheckForDrillMode() ? "** DRILL ONLY **" : DroidUtilities.GetEmergencyName(emergencyDetails.EmergencyType),
                        LastName = string.Empty
                    };
                    MessagesAdapter._chatMessages.Add(chatMessage);
                    ChatAdapter.NotifyItemInserted(MessagesAdapter._chatMessages.Count - 1);
                }
                catch (Exception ex)
                {
                    DroidUtilities.LogAnalytics("SetChatBotMessage", ex.Message, LogType.Exception);
                }
            });
        }

        /// <summary>
        /// Refreshes local messages from their server copies on the UI thread, matching each item
        /// by report id. An item with the same text, status and date is skipped. Otherwise its
        /// date, text and status are copied, and its image name only when the server supplies one,
        /// so a known image is not blanked. Nothing happens when either list is empty, and errors
        /// are logged per item while the loop continues.
        /// </summary>
        private void UpdateChatMessages(List<GetEmergencyReportInfo> chatMessages, List<GetEmergencyReportInfo> listToUpdate)
        {
            if ((listToUpdate == null || listToUpdate.Count == 0) || (messageListData == null || messageListData.Count == 0))
            {
                return;
            }

            Activity?.RunOnUiThread(() =>
            {
                foreach (var item in listToUpdate)
                {
                    try
                    {
                        var deleteItem = messageListData.FirstOrDefault(x => x.EmergencyReportId == item.EmergencyReportId);
                        if (deleteItem == null)
                        {
                            continue;
                        }
                        var index = messageListData.IndexOf(deleteItem);
                        if (index < 0 || (messageListData[index].TextMessage.Equals(item.TextMessage) && messageListData[index].Status == item.Status && messageListData[index].LastUpdateDate == item.LastUpdateDate))
                                {
                            continue;
                               
                        }
                           
                        messageListData[index].LastUpdateDate = item.LastUpdateDate;
                        messageListData[index].TextMessage = item.TextMessage;
                        messageListData[index].Status = item.Status;
                        if (!string.IsNullOrEmpty(item.ImageName))
                        {
                            messageListData[index].ImageName = item.ImageName;
                        }
                        ChatAdapter.NotifyItemChanged(index);
                    }
                    catch (Exception ex)
                    {
                        DroidUtilities.LogAnalytics("UpdateChatMessages", ex.Message, LogType.Exception);
                    }
                }
            });
        }
        /// <summary>
        /// Marshals the toast to the UI thread because it is called from background tasks.
        /// </summary>
        private void ShowToast(string message)
        {
            Activity.RunOnUiThread(() => { Toast.MakeText(Activity, message, ToastLength.Short).Show(); });
        }

        /// <summary>
        /// Posts a typed message on a background task. A network failure shows an alert, and the
        /// local copy already in the list stays as it is. A suspended or deactivated account gets a
        /// toast. A failure whose text matches the restored-communication message clears the list,
        /// shows the resolved alert and stops polling, while the retry text shows a retry toast.
        /// Both texts must match whole, ignoring case.
        /// </summary>
        private async Task PostDataOnChat(string txtMessage, string imagePath, string emergencyReportId)
        {
            try
            {
                if (!ApplicationStartup.objNetworkHelper.IsNetworkConnected())
                {
                    DroidUtilities.HideCurrentDialog(Activity);
                    Activity.RunOnUiThread(() =>
                    {
                        DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.app_name), GetString(Resource.String.network_error));
                    });
                    return;
                }

                if (!await ApplicationStartup.objNetworkHelper.IsSiteReachable())
                {
                    DroidUtilities.HideCurrentDialog(Activity);
                    Activity.RunOnUiThread(() =>
                    {
                        DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.app_name), GetString(Resource.String.network_error));
                    });
                    return;
                }

                await Task.Factory.StartNew(() =>
                {
                    if (!string.IsNullOrWhiteSpace(txtMessage))
                    {
                        var response = ServiceHelper.PostEmergencyReportInfo(Android.App.Application.Context, txtMessage, string.Empty,
                            emergencyReportId);
                        DroidUtilities.HideCurrentDialog(Activity);
                        if (response == null)
                            return;
                        // Checked before IsSuccess, so the account toast can appear together with
                        // the failure handling below.
                        if (IsSuspendedorDeactivatedUser(response))
                        {
                            ShowToast(!string.IsNullOrEmpty(response.Message) ? response.Message : "Your account is no longer active, please contact your authorizer for more information.");
                        }
                        if (!response.IsSuccess)
                        {
                            if (!string.IsNullOrWhiteSpace(response.Message) && response.Message.Equals("Emergency Communication has been restored.", StringComparison.OrdinalIgnoreCase))
                            {
                                if (messageListData != null)
                                {
                                    // A null list is replaced by a new one in the next
                                    // OnCreateView.
                                    messageListData = null;
                                }
                                Activity.RunOnUiThread(() =>
                                {                                  
                                  ShowAlert(Activity, notificationTitle, emergencyResolvedMessage);

                                });
                                DisposeTimer();
                                return;
                            }else if (response.Message.Equals("The request did not go through. Please try again.", StringComparison.OrdinalIgnoreCase))
                            {
                                ShowToast(GetString(Resource.String.chat_failure_retry));
                            }
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                DroidUtilities.HideCurrentDialog(Activity);
                string message = ex.Message;
                System.Text.StringBuilder builder = new System.Text.StringBuilder();
                builder.Append("live update fragement load error with date: " + DateTime.UtcNow.ToString());
                builder.Append(message);
                builder.Append(ex.StackTrace);
                DroidUtilities.LogAnalytics("PostDataOnChat", builder.ToString(), LogType.Exception);
            }
        }
        /// <summary>
        /// Uses the focused view's window token; nothing happens when no view has focus.
        /// </summary>
        private void DismissKeyboard()
        {
            try
            {
                var view = Activity.CurrentFocus;
                if (view != null)
                {
                    var imm = (Android.Views.InputMethods.InputMethodManager)Application.Context.GetSystemService(Context.InputMethodService);
                    imm.HideSoftInputFromWindow(view.WindowToken, 0);
                }
            }
            catch (Exception ex)
            {
                Android.Util.Log.Debug("LiveUpdatesFragment", "---DismissKeyboard---" + ex.Message);
            }
        }

        /// <summary>
        /// Sends the approval for a reposted report with the text now in the box and IsStatus true,
        /// then clears the box right away. On success the list item's LastUpdateDate is set from
        /// the report info passed in, and the All badge and row are refreshed. The finally block
        /// clears the box, leaves repost mode and re-enables the send button, including when the
        /// call fails or returns null.
        /// </summary>
        private async Task MessageRepost(GetEmergencyReportInfo emergencyReportInfo)
        {
            try
            {
                if (emergencyReportInfo != null)
                {
                    string message = _editTxtSendMsg.Text;

                    var emergencyReportApprovalRequest = new EmergencyReportApprovalRequest
                    {
                        EmergencyId = emergencyReportInfo.EcGuid,
                        EmergencyReportId = emergencyReportInfo.EmergencyReportId,
                        EmergencyTextMessage = message,
                        IsStatus = true
                    };
                    _editTxtSendMsg.Text = string.Empty;
                    await Task.Factory.StartNew(() =>
                    {
                        if (emergencyReportApprovalRequest != null)
                        {
                            var response = ServiceHelper.GetEmergencyReportApproval(Android.App.Application.Context, emergencyReportApprovalRequest);
                            if (response == null)
                                return;
                            if (response.IsSuccess)
                            {
                                Activity.RunOnUiThread(() =>
                                {
                                    try
                                    {
                                        var index = messageListData.IndexOf(messageListData.FirstOrDefault(x => x.EmergencyReportId == emergencyReportInfo.EmergencyReportId));
                                        messageListData[index].LastUpdateDate = emergencyReportInfo.LastUpdateDate;
                                        txtViewCountAll.Text = Convert.ToString(messageListData.Count(a => !a.IsSender && !string.IsNullOrEmpty(a.EmergencyReportId)));
                                        ChatAdapter.NotifyItemChanged(index);
                                    }
                                    catch (Exception ex)
                                    {
                                        DroidUtilities.LogAnalytics("MessageRepost", ex.Message, LogType.Exception);
                                    }
                                });
                                DismissKeyboard();
                            }
                        }
                    });
                }

            }
            catch (Exception ex)
            {
                Android.Util.Log.Debug("Error", ex.Message);
            }
            finally
            {
                _editTxtSendMsg.Text = string.Empty;
                MessagesAdapter.IsMessageRepost = false;
                _imgSendButton.Clickable = true;
            }
        }
        /// <summary>
        /// Shows the non-cancelable resolved dialog. The field is reloaded from storage first. The
        /// stored details are then replaced by an empty EmergencyDetails unless they already carry
        /// the Resolved status. Pressing Ok closes the dialog, blanks the stored details, pauses
        /// the timer and opens MainActivity.
        /// </summary>
        private void ShowAlert(Context context, string title, string message)
        {
            try
            {
                emergencyDetails = SimpleStorage.EditGroup("MkMobileStorage").Get<EmergencyDetails>("EmergencyDetails", null);
                if (emergencyDetails?.EmergencyStatus != (int)EmergencyStatus.Resolved)
                    SimpleStorage.EditGroup("MkMobileStorage").Put("EmergencyDetails", new EmergencyDetails());

                Activity.RunOnUiThread(() =>
                {
                    try
                    {
                        AlertDialog.Builder builder = new AlertDialog.Builder(context);
                        View view = LayoutInflater.FromContext(context).Inflate(Resource.Layout.labelAlert, null);
                        builder.SetView(view);
                        TextView tvTitle = view.FindViewById<TextView>(Resource.Id.alertTitle);
                        TextView tvMessage = view.FindViewById<TextView>(Resource.Id.alertMessage);
                        Button btnOk = view.FindViewById<Button>(Resource.Id.btnOk);
                        Button btnNo = view.FindViewById<Button>(Resource.Id.btnNo);
                        DroidUtilities.OverrideFonts(context, FontNameEnum.Regular, tvTitle);
                        DroidUtilities.OverrideFonts(context, FontNameEnum.Regular, tvMessage);
                        DroidUtilities.OverrideFonts(context, FontNameEnum.Regular, btnOk);
                        DroidUtilities.OverrideFonts(context, FontNameEnum.Regular, btnNo);
                        var alertDialog = builder.Create();
                        alertDialog.SetCancelable(false);
                        btnOk.Text = "Ok";
                        btnOk.Click += (object sender, EventArgs e) =>
                        {
                            DismissAlertDialog(alertDialog);
                            SimpleStorage.SetContext(context);
                            SimpleStorage.EditGroup("MkMobileStorage").Put("EmergencyDetails", new EmergencyDetails());
                            if (getDataTimer != null) { getDataTimer.Change(-1, -1); };
                            DroidUtilities.StartActivity(context, typeof(MainActivity));
                        };
                        btnNo.Visibility = ViewStates.Gone;
                        tvTitle.Text = title;
                        tvMessage.Text = message;
                        alertDialog?.Show();
                    }
                    catch (Exception ex)
                    {
                        DroidUtilities.LogAnalytics("ShowAlert-UIThread", ex.Message, LogType.Exception);
                    }

                });
            }
            catch (Exception ex)
            {
                Android.Util.Log.Debug("Error", ex.Message);
                DroidUtilities.LogAnalytics("ShowAlert", ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// For an IC user, tapping a message whose reporter id is not zero shows that card holder's
        /// name, contact and email in the occupant panel and hides the send bar and tabs. The first
        /// tap fetches all card holders for the stored enterprise, building and institution on a
        /// background task and caches the response statically; later taps use the cache. An
        /// active-shooter emergency hides the call icon. A reporter missing from the list makes the
        /// UI action throw, and the error is logged.
        /// </summary>
        public async Task ChatItemClicked(object sender, EventArgs e, int ReportedBy)
        {
            try
            {
                if (ReportedBy == 0 || !isIC)
                    return;
                var emcDetails = SimpleStorage.EditGroup("MkMobileStorage").Get<EmergencyDetails>("EmergencyDetails", null);
                if (getAllCardHolderResponse == null)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        DroidUtilities.ShowLoading(Activity, TimeSpan.FromSeconds(8), null);
                    });
                    if (!ApplicationStartup.objNetworkHelper.IsNetworkConnected())
                    {
                        DroidUtilities.HideCurrentDialog(Activity);
                        Activity.RunOnUiThread(() =>
                        {
                            DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.app_name), GetString(Resource.String.network_error));
                        });
                        return;
                    }

                    if (!await ApplicationStartup.objNetworkHelper.IsSiteReachable())
                    {
                        DroidUtilities.HideCurrentDialog(Activity);
                        Activity.RunOnUiThread(() =>
                        {
                            DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.app_name), GetString(Resource.String.network_error));
                        });
                        return;
                    }

                    var enterpriseId = SimpleStorage.EditGroup("MkMobileStorage").Get<int>("EnterpriseId", 0);
                    var InstId = SimpleStorage.EditGroup("MkMobileStorage").Get<int>("InstId", 0);

                    var BuildingNumber = SimpleStorage.EditGroup("MkMobileStorage").Get<string>("BuildingNumber", string.Empty);
                    var ecDetails = SimpleStorage.EditGroup("MkMobileStorage").Get<EmergencyDetails>("EmergencyDetails", null);
                    await Task.Factory.StartNew(() =>
                    {
                        var allCardHolderRequest = new GetAllCardHolderRequest
                        {
                            EnterpriseId = enterpriseId,
                            BuildingId = ecDetails.BuildingId,
                            InstIds = InstId.ToString(),
                            BuildingNumber = BuildingNumber,
                            CurrentDate = DateTime.Now.Date.ToString("yyyy-MM-dd")
                        };

                        var response = ServiceHelper.GetAllCardHolder(Android.App.Application.Context, allCardHolderRequest);
                        DroidUtilities.HideCurrentDialog(Activity);                        
                        if (response != null && response.IsSuccess && response.Data != null)
                        {
                            try
                            {
                                getAllCardHolderResponse = response.Data;
                                CardHolderList = getAllCardHolderResponse.CardHolderList;
                                cardHolderDetails = CardHolderList.Find(x => x.CardHolderId == ReportedBy);

                                Activity.RunOnUiThread(async () =>
                                {
                                    try
                                    {
                                        // Invisible keeps the space of the send bar and tab bar,
                                        // unlike Gone.
                                        _LayoutSendMessage.Visibility = ViewStates.Invisible;
                                        tabbedLayout.Visibility = ViewStates.Invisible;
                                        vOfficial.Visibility = ViewStates.Gone;
                                        vAll.Visibility = ViewStates.Gone;
                                        mainLayoutOD.Visibility = ViewStates.Visible;// visible occupent detail layout
                                        txtOccupantName.Text = cardHolderDetails.FirstName + " " + cardHolderDetails.LastName;
                                        txtOccupantContact.Text = !string.IsNullOrEmpty(cardHolderDetails.MobileNumber) ? "Contact: " + cardHolderDetails.MobileNumber : "Contact: NA";
                                        txtEmail.Text = !string.IsNullOrEmpty(cardHolderDetails.EmailId) ? "Email: " + cardHolderDetails.EmailId : "Email: NA";
                                        if (emcDetails.EmergencyType == (int)EmergencyType.ActiveShooter)
                                        {
                                            imgCallUser.Visibility = ViewStates.Gone;
                                        }
                                        // The profile picture is downloaded and shown when the
                                        // card holder has one.
                                        if (!string.IsNullOrWhiteSpace(cardHolderDetails.ProfileImage))
                                            await SetImage(cardHolderDetails.ProfileImage, imgOccupant);
                                        ((ActiveShooterActivity)Activity)._textviewAs.Text = "User Details";
                                        ActiveShooterActivity.SetToolbarIcon(2);
                                        ActiveShooterActivity.IsUserDetailsClicked = true;
                                    }
                                    catch (Exception ex)
                                    {
                                        DroidUtilities.LogAnalytics("ChatItemClicked:UIThread", ex.Message, LogType.Exception);
                                    }
                                });
                            }
                            catch (Exception ex)
                            {
                                DroidUtilities.HideCurrentDialog(Activity);
                                string message = ex.Message;
                                System.Text.StringBuilder builder = new System.Text.StringBuilder();
                                builder.Append("Occupant status error with date: " + DateTime.UtcNow.ToString());
                                builder.Append(message);
                                builder.Append(ex.StackTrace);
                                DroidUtilities.LogAnalytics("ChatItemClicked", builder.ToString(), LogType.Exception);
                            }
                        }
                    });
                }
                else
                {
                    // Cached path: no network call and no loading dialog.
                    CardHolderList = getAllCardHolderResponse.CardHolderList;
                    cardHolderDetails = CardHolderList.Find(x => x.CardHolderId == ReportedBy);

                    Activity.RunOnUiThread(() =>
                    {
                        try
                        {
                            _LayoutSendMessage.Visibility = ViewStates.Invisible;
                            tabbedLayout.Visibility = ViewStates.Invisible;
                            vOfficial.Visibility = ViewStates.Gone;
                            vAll.Visibility = ViewStates.Gone;
                            mainLayoutOD.Visibility = ViewStates.Visible;// visible occupent detail layout
                            txtOccupantName.Text = cardHolderDetails.FirstName + " " + cardHolderDetails.LastName;
                            txtOccupantContact.Text = !string.IsNullOrEmpty(cardHolderDetails.MobileNumber) ? "Contact: " + cardHolderDetails.MobileNumber : "Contact: NA";
                            txtEmail.Text = !string.IsNullOrEmpty(cardHolderDetails.EmailId) ? "Email: " + cardHolderDetails.EmailId : "Email: NA";
                            if (emcDetails.EmergencyType == (int)EmergencyType.ActiveShooter)
                            {
                                imgCallUser.Visibility = ViewStates.Gone;
                            }
                            ((ActiveShooterActivity)Activity)._textviewAs.Text = "User Details";
                            ActiveShooterActivity.SetToolbarIcon(2);
                            ActiveShooterActivity.IsUserDetailsClicked = true;
                        }
                        catch (Exception ex)
                        {
                            DroidUtilities.LogAnalytics("ChatItemClicked-UIThread", ex.Message, LogType.Exception);
                        }
                    });
                }

            }
            catch (Exception ex)
            {
                DroidUtilities.HideCurrentDialog(Activity);
                string message = ex.Message;
                System.Text.StringBuilder builder = new System.Text.StringBuilder();
                builder.Append("Occupant status error with date: " + DateTime.UtcNow.ToString());
                builder.Append(message);
                builder.Append(ex.StackTrace);
                DroidUtilities.LogAnalytics("ChatItemClicked", builder.ToString(), LogType.Exception);
            }

        }

        /// <summary>
        /// Static holders for the photo file, its directory and the scaled bitmap, shared by
        /// StartLiveFragCam, CreateDirectoryForImages and OnActivityResult.
        /// </summary>
        public static class App
        {
            public static File _file { get; set; }
            public static File _dir { get; set; }
            public static Bitmap bitmap { get; set; }
        }

        /// <summary>
        /// Wires the occupant panel's call, text and email icons. Each handler logs its own errors,
        /// and each action does nothing without a selected card holder.
        /// </summary>
        private void BindEvent()
        {
            this.imgCallUser.Click += delegate {
                try
                {
                    OpenDialer();
                }
                catch (Exception ex)
                {
                    Android.Util.Log.Debug("LiveUpdatesFragment", "---BindEvent---" + ex.Message);
                }
            };
            this.imgMessageUser.Click += delegate {
                try
                {
                    OpenSMS();
                }
                catch (Exception ex)
                {
                    Android.Util.Log.Debug("LiveUpdatesFragment", "---BindEvent---" + ex.Message);
                }
            };
            this.imgEmailUser.Click += delegate {
                try
                {
                    OpenMailer();
                }
                catch (Exception ex)
                {
                    Android.Util.Log.Debug("LiveUpdatesFragment", "---BindEvent---" + ex.Message);
                }
            };
        }

        /// <summary>
        /// Downloads the image at the URL, decodes it, sets the result of GetCircleBitmap on the
        /// view and recycles the decoded bitmap. A failed download or decode leaves the view
        /// unchanged and is only logged.
        /// </summary>
        public static async Task SetImage(string strurl, ImageView imagView)
        {
            try
            {
                using (var webClient = new WebClient())
                {
                    byte[] imageBytes = await webClient.DownloadDataTaskAsync(strurl);
                    if (imageBytes != null)
                    {
                        var _imageBitmap = BitmapFactory.DecodeByteArray(imageBytes, 0, imageBytes.Length);
                        if (_imageBitmap != null)
                        {
                            imagView.SetImageBitmap(DroidUtilities.GetCircleBitmap(_imageBitmap));
                            _imageBitmap.Recycle();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Android.Util.Log.Debug("LiveUpdatesFragment", "---SetImage---" + ex.Message);
            }
        }

        /// <summary>
        /// Opens an email app addressed to the selected card holder with a preset body; the
        /// message/rfc822 type limits the choice to email handlers, and a device with none shows a
        /// toast.
        /// </summary>
        private void OpenMailer()
        {
            if (cardHolderDetails != null && !string.IsNullOrWhiteSpace(cardHolderDetails.EmailId))
            {
                var email = new Intent(Intent.ActionSend);
                email.PutExtra(Intent.ExtraEmail, new[] { cardHolderDetails.EmailId });
                email.PutExtra(Intent.ExtraText, "Thank you for helping me. Please find more details below.");
                email.SetType("message/rfc822"); 
                try
                {
                    StartActivity(email);
                }
                catch (Android.Content.ActivityNotFoundException)
                {
                    Toast.MakeText(Activity, "There is no email client installed.", ToastLength.Short).Show();
                }
            }
        }

        /// <summary>
        /// Opens messaging for the card holder's number with an empty body. SetData clears the type
        /// set just before it, so the intent is resolved by the "sms:" URI alone, and the flags
        /// start it in a new task.
        /// </summary>
        private void OpenSMS()
        {
            if (cardHolderDetails != null && !string.IsNullOrWhiteSpace(cardHolderDetails.MobileNumber))
            {
                var smsIntent = new Intent(Intent.ActionView);
                smsIntent.SetType("vnd.android-dir/mms-sms");
                ActivityFlags flags = ActivityFlags.SingleTop | ActivityFlags.NewTask | ActivityFlags.ClearTop;

                smsIntent.SetData(Android.Net.Uri.Parse("sms:" + cardHolderDetails.MobileNumber));
                smsIntent.SetFlags(flags);
                smsIntent.PutExtra("sms_body", string.Empty);
                StartActivity(smsIntent);
            }
        }

        /// <summary>
        /// Passes the number to DroidUtilities.OpenPhoneDialer; nothing happens without a number.
        /// </summary>
        private void OpenDialer()
        {
            try
            {
                if (cardHolderDetails != null && !string.IsNullOrWhiteSpace(cardHolderDetails.MobileNumber))
                {
                    DroidUtilities.OpenPhoneDialer(Application.Context, cardHolderDetails.MobileNumber, Activity);
                }
            }
            catch (Exception ex)
            {
                Android.Util.Log.Debug("LiveUpdatesFragment", "---OpenDialer---" + ex.Message);
            }
        }

        /// <summary>
        /// For IC users only, requests the virtual room for the current emergency on a background
        /// task that nothing awaits. When the service answers with a failure or no data, the stored
        /// "VirtualRoomResponse" is cleared; a null response or a success leaves storage alone.
        /// </summary>
        public void GetOccupantData()
        {
            if (!isIC)
                return;
            Task.Factory.StartNew(() =>
            {
                try
                {
                    if (emergencyDetails == null || string.IsNullOrWhiteSpace(emergencyDetails.EcGuid))
                        return;
                    var virtualRoomRequest = new VirtualRoomRequest
                    {
                        EmergencyId = emergencyDetails.EcGuid.ToString()
                    };
                    var response = ServiceHelper.PostVirtualRoom(Android.App.Application.Context, virtualRoomRequest);
                    if (response != null && (!response.IsSuccess || response.Data == null))
                    {
                        SimpleStorage.SetContext(Activity);
                        SimpleStorage.EditGroup("MkMobileStorage").Put("VirtualRoomResponse", string.Empty);
                    }
                }
                catch (Exception ex)
                {
                    DroidUtilities.LogAnalytics("GetOccupantData", "Error while getting occupant data. " + ex.Message, LogType.Exception);
                }
            });
        }

    }
}
