/*
 * Receives Firebase Cloud Messaging callbacks. A refreshed token is saved to local storage and
 * sent to the server once the device is registered. Each incoming message is parsed from the JSON
 * under the "default" data key and routed by its integer badge. Depending on the badge, a message
 * can queue background reader-list work, show a Bluetooth or location prompt, update stored
 * emergency state with an in-app popup, or post a system notification whose tap target
 * SetResultIntent chooses. Messages with a sound may also be added to the stored notification list
 * and announced to open activities by broadcast. All shared state lives in the "MkMobileStorage"
 * group of SimpleStorage, which both callbacks point at the application context before their first
 * read.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Bluetooth;
using Android.Content;
using Android.Locations;
using Android.Text.Format;
using Android.Util;
using Java.Lang;
using Java.Text;
using Firebase.Messaging;
using Newtonsoft.Json;
using alraVo.Common;
using quabeRa.BleHelper;
using quabeRa.Fragments;
using quabeRa.Model;
using PerpetualEngine.Storage;
using Android.OS;
using Android.Views;
using System.Collections.Generic;
using quabeRa.Activities;

namespace quabeRa.Helper
{
    /// <summary>
    /// Not exported. The Firebase library delivers incoming messages and token refreshes to this
    /// service from inside the app with the Firebase messaging action.
    /// </summary>
    [Service(Exported = false), IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    public class KPFirebaseMessagingService : FirebaseMessagingService
    {
        // Time of the last Bluetooth-off prompt. It is static, so every instance in the process
        // shares it, and it starts at MinValue so the first such prompt after a process start
        // always gets through.
        static DateTime BluetoothNotifyTime = DateTime.MinValue;
        // Popup shown by ShowDialog, kept so that the next call can dismiss it before showing
        // another; it is only read or written on the main thread.
        private AlertDialog alertDialog;
        private const string TAG = "MyFirebaseMsgService";
        // Runs the registration on a thread-pool task and blocks until it finishes, so the
        // callback does not return before the token is stored. SendRegistrationToServer catches
        // its own exceptions.
        public override void OnNewToken(string refreshedToken)
        {
            Task.Run(() =>
            {
                Log.Debug(TAG, "Refreshed token: " + refreshedToken);
                SendRegistrationToServer(refreshedToken);
            }).ConfigureAwait(false).GetAwaiter().GetResult();
        }

        void SendRegistrationToServer(string token)
        {
            try
            {
                // A null or empty token is ignored and leaves the stored ID unchanged.
                if (string.IsNullOrEmpty(token))
                {
                    return;
                }

                SimpleStorage.SetContext(Android.App.Application.Context);
                // The token is stored even on unregistered devices, so OnMessageReceived can later
                // read it from DeviceRegistrationID; only the server update waits for
                // registration.
                SimpleStorage.EditGroup("MkMobileStorage").Put<string>("DeviceRegistrationID", token);
                var isRegistered = SimpleStorage.EditGroup("MkMobileStorage").Get<bool>("IsRegistered", false);
                var isNewPinSet = SimpleStorage.EditGroup("MkMobileStorage").Get<bool>("IsNewPinSet", false);
                // Both flags must be true before ServiceHelper.UpdateDeviceId sends the ID. The
                // same pair of flags gates OnMessageReceived.
                if(!isRegistered || !isNewPinSet)
                {
                    return;
                }
                ServiceHelper.UpdateDeviceId(this);
            }
            catch (System.Exception ex)
            {
                Log.Debug(TAG, "-Error while saving token to server: " + ex.Message);
            }
        }

        // Handles one push message in this order: check registration, parse the payload, apply
        // flags from its Data dictionary, act on the badge, then, if the message carries a sound,
        // show it and record it. Any exception is caught at the end and only logged, including a
        // JSON parse failure or a missing key read through an indexer.
        public override void OnMessageReceived(RemoteMessage message)
        {
            try
            {
                string registartionId = string.Empty;
                SimpleStorage.SetContext(Android.App.Application.Context);
                bool isRegistered = SimpleStorage.EditGroup("MkMobileStorage").Get<bool>("IsRegistered", false);
                bool isNewPasSet = SimpleStorage.EditGroup("MkMobileStorage").Get<bool>("IsNewPinSet", false);
                // Messages that arrive before registration and PIN setup are dropped without any
                // side effect.
                if (!isRegistered || !isNewPasSet)
                {
                    return;
                }

                var gcmMessageStr = "";
                // The whole payload is a JSON string under the "default" key. A message without
                // that key, or with a blank value, stops here.
                if (message.Data.ContainsKey("default"))
                {
                    gcmMessageStr = message.Data["default"];
                }

                if (string.IsNullOrWhiteSpace(gcmMessageStr))
                    return;
                var title = string.Empty;
                var message1 = string.Empty;
                var sound = string.Empty;
                var data = string.Empty;
                var videoURL = string.Empty;
                var badgeStr = 0;
                bool isTestMoadEnable = false;
                // A literal "null" payload deserializes to null. The ?. reads then leave every
                // field null, so badge is null and parses to 0 further down.
                GCM gcmMessage = JsonConvert.DeserializeObject<GCM>(gcmMessageStr);
                title = gcmMessage?.Title;
                message1 = gcmMessage?.Alert;
                var badge = gcmMessage?.Badge.ToString();
                sound = gcmMessage?.Sound;
                 Dictionary<string, string> parms = gcmMessage?.Data;
                bool isRefreshData = true;
                
                // EnableLiveUpdates is parsed into badgeStr only as scratch space for the
                // permission check. The badge parse overwrites badgeStr before the switch.
                if (parms != null && parms.ContainsKey("EnableLiveUpdates")) //this condition for building emergency
                {
                    int.TryParse( parms["EnableLiveUpdates"],out badgeStr);
                    bool isTwoWayCommunication = alraVo.Common.Utilities.EmergencyLiveUpdatesPermission(badgeStr, EmergencyLiveUpdatePermission.Third);
                    SimpleStorage.EditGroup("MkMobileStorage").Put<bool>("IsTwoWayCommunication", isTwoWayCommunication);
                }
                // The flag is a string: exactly "1" sets both stored test flags to true, and any
                // other value sets them to false. When the key is absent, the stored flags keep
                // their current values.
                if(parms != null && parms.ContainsKey("IsTestMoadEnable")) {
                    if (parms["IsTestMoadEnable"] == "1")
                    {
                        isTestMoadEnable = true;
                        SimpleStorage.EditGroup("MkMobileStorage").Put<bool>("IsEMCTestUser", true);
                    }
                    else
                    {
                        isTestMoadEnable = false;
                        SimpleStorage.EditGroup("MkMobileStorage").Put<bool>("IsEMCTestUser", false);   
                    }
                    SimpleStorage.EditGroup("MkMobileStorage").Put<bool>("IsTestGroupEnable", isTestMoadEnable); 
                }
                var actionTakenBy = string.Empty;
                if(parms != null && parms.ContainsKey("ActionTakenBy"))
                {
                    actionTakenBy = parms["ActionTakenBy"];
                }
                var messageId = 0;
                // A missing or non-numeric MessageId leaves messageId at 0, so the notification
                // list entry then gets the ID "0".
                if (parms != null && parms.ContainsKey("MessageId")) {
                    int.TryParse(parms["MessageId"], out messageId);
                }

                // Badge value 13 is dropped here unless the stored IsIC flag is true.
                if (!SimpleStorage.EditGroup("MkMobileStorage").Get<bool>("IsIC", false) && !string.IsNullOrWhiteSpace(badge) && badge == "13")
                    return;

                // int.TryParse sets badgeStr to 0 on failure. A null or non-numeric badge
                // therefore falls to the default case instead of keeping the EnableLiveUpdates
                // value.
                int.TryParse(badge, out badgeStr);

                string incidentId = string.Empty;
                bool isIncidentCreated = false;

                // The ID is read here but only checked after the switch. Badge actions, including
                // the prompts from doSilentJob, run even when no registration ID is stored, while
                // the message notification and list entry do not.
                registartionId = SimpleStorage.EditGroup("MkMobileStorage").Get<string>("DeviceRegistrationID", string.Empty);
                var isExitedApp = SimpleStorage.EditGroup("MkMobileStorage").Get<bool>("IsExitedApp", false);
                switch (badgeStr)
                {
                    case (int)Constants.NoticationBadge.ClearingBluetooth:
                    case (int)Constants.NoticationBadge.ClearingBluetoothUpdated:
                    case (int)Constants.NoticationBadge.AlarmPanelNotification:
                        
                        // Silent notification
                        Intent updateReaderListIntent = new Intent(Android.App.Application.Context, typeof(UpdateReaderListService));
                        // Silent badges queue the reader-list refresh as background work through
                        // EnqueueWork and post a local notification naming the badge.
                        UpdateReaderListService.EnqueueWork(Android.App.Application.Context, updateReaderListIntent);
                        DroidUtilities.ShowLocalNotification(string.Format("silent notificaction - badge :{0}",badgeStr.ToString()));
                        break;
                    case (int)Constants.NoticationBadge.AlertNotification:
                        // The Bluetooth and location prompts in doSilentJob run for this badge,
                        // and the stored IsGaldarixAlertRegistered flag is then set.
                        doSilentJob(sound, title, message1, badgeStr, videoURL, data, isExitedApp);
                        SimpleStorage.EditGroup("MkMobileStorage").Put<bool>("IsGaldarixAlertRegistered", true);
                        break;
                    case 40:
                        // Badge 40 only sets the same stored flag here; SetResultIntent also
                        // handles badge 40 when a notification is built.
                        SimpleStorage.EditGroup("MkMobileStorage").Put<bool>("IsGaldarixAlertRegistered", true);

                        break;
                    case (int)Constants.NoticationBadge.EmergencyReported:
                    case (int)Constants.NoticationBadge.RespondingToEmergency:
                    case (int)Constants.NoticationBadge.EmergencyRejected:
                    case (int)Constants.NoticationBadge.EmergencyResolved:
                    case (int)Constants.NoticationBadge.EmergencyReportApproved:
                        // Emergency badges update the stored emergency state and may show a popup.
                        // Clearing isRefreshData makes the code return right after
                        // ShowNotification, skipping the list and broadcast steps.
                        isRefreshData = false;
                            ProcessEmcNotification(parms, badgeStr, sound, message1, title, actionTakenBy);
                        break;

                    case (int)Constants.NoticationBadge.RespondingToEmergencyWithVideo:
                        // The indexer throws if VideoUrl or IncId is absent, which ends the
                        // handler in the outer catch. IncId later becomes the list entry ID.
                        videoURL = parms == null ? string.Empty : parms["VideoUrl"];
                        incidentId = parms == null ? string.Empty : parms["IncId"];
                        isIncidentCreated = true;

                        break;
                    case (int)Constants.NoticationBadge.CancelAlertNotification:
                        break;
                    default:
                        break;
                }

                // Without a stored registration ID, nothing is shown or recorded.
                if (string.IsNullOrEmpty(registartionId)) return;

                // Only messages with a sound reach the user; all others end after their badge
                // action.
                if (!string.IsNullOrEmpty(sound))
                {
                    DroidUtilities.ShowLocalNotification("2");
                    // For example, message "Doors locked" and actionTakenBy "Front desk" give
                    // "Doors locked", two line breaks, then " Front desk" with a leading space.
                    var displayMessage = $"{message1}{System.Environment.NewLine}{System.Environment.NewLine} {actionTakenBy}";
                    
                    ShowNotification(sound, title, displayMessage, badgeStr, videoURL, data);

                    if (!isRefreshData)
                        return;

                    SimpleStorage.SetContext(this);
                    var notificationList = SimpleStorage.EditGroup("MkMobileStorage").Get<List<NotificationData>>("NotificationList", new List<NotificationData>());
                    // While the notification screen is open, badge 10 asks the server for missing
                    // notifications instead of adding a local entry.
                    if (NotificationFragment.IsShowing && badgeStr.Equals(10))
                    {
                        try
                        {
                            ServiceHelper.GetMissingNotification(Android.App.Application.Context, false);
                        }
                        catch (System.Exception ex)
                        {
                            Log.Debug("GCMIntentService", "Exception: " + "HandleMessage" + " " + ex.Message);
                        }
                    }
                    else if(badgeStr != (int)Constants.NoticationBadge.AlarmPanelNotification)
                    {
                        // The entry ID is the incident ID for video responses and the MessageId
                        // text otherwise. AddNotificationData skips an ID already in the list, and
                        // AlarmPanelNotification messages are shown but never stored.
                        AddNotificationData(notificationList, title, message1, badgeStr == (int)Constants.NoticationBadge.RespondingToEmergencyWithVideo ? incidentId : messageId.ToString(), videoURL, isIncidentCreated); //will add alert notification to this list
                    }
                    // Tells open activities that data changed; this runs after either branch
                    // above.
                    UpdateActivityData("receive"); 
                }
            }
            catch (System.Exception ex)
            {
                Log.Debug("GCMIntentService", "Exception: " + "HandleMessage" + " " + ex.Message);
            }
        }

        // Prompts for services that Bluetooth scanning needs. Nothing happens when the device has
        // no adapter or the user exited the app. The Bluetooth prompt is limited to once per
        // calendar day, but the location prompt is not limited and can repeat with every message.
        void doSilentJob(string sound, string title, string description, int badge,string videoURL,string data,bool isExitedApp)
        {
            SimpleStorage.SetContext(this);
            if (DroidBluetoothManager.Instance.BluetoothAdapter == null || isExitedApp) { return; }
            // Bluetooth is off
            if (DroidBluetoothManager.Instance.BluetoothAdapter.State == State.Off)
            {
                try
                {
                    // Only the dates are compared. A prompt at 09:00 blocks one at 18:00 on the
                    // same day, and the next prompt shows after midnight. The time is stored after
                    // ShowNotification, which catches its own errors.
                    if (BluetoothNotifyTime.Date != DateTime.Now.Date)
                    {
                        // ShowNotification uses its fixed Bluetooth text only when sound is empty;
                        // with a sound, it shows the message's own title and description.
                        ShowNotification(sound, title, description, badge,videoURL,data);
                        BluetoothNotifyTime = DateTime.Now;
                    }
                }
                catch (System.Exception ex)
                {
                    Log.Debug("GCMIntentService", "Exception: " + "HandleMessage" + " " + ex.Message);
                }
            }


            // Android 6.0 or above, location status
            if ((int)Android.OS.Build.VERSION.SdkInt >= 23 && !((LocationManager)Android.App.Application.Context.GetSystemService(Context.LocationService)).IsProviderEnabled(LocationManager.GpsProvider))
            {
                // Runs on API 23 and above whenever the GPS provider is off, regardless of the
                // Bluetooth state.
                ShowLocationNotification();
            }
        }

        /*
         * Method to send broadcast to Activities 
         */
        static void UpdateActivityData(string message)
        {
            // Receivers listen for Constants.NotificationDataBroadcast and read the "Message"
            // extra. The broadcast is sent from the application context, so it does not need an
            // activity.
            Intent intent = new Intent(Constants.NotificationDataBroadcast);
            intent.PutExtra("Message", message);
            Android.App.Application.Context.SendBroadcast(intent);
        }

        // Appends an unread entry to the list that OnMessageReceived loaded, then writes the list
        // back to storage. IDs are compared case-insensitively, so "ABC" and "abc" count as the
        // same entry and the second is skipped.
        private void AddNotificationData(List<NotificationData> notificationList, string title, string description,string Id, string url = null, bool isIncidentNotification = false)
        {
            try
            {
                if (notificationList.Exists(x => x.Id.Equals(Id, StringComparison.OrdinalIgnoreCase)))
                    return;
                notificationList.Add(new NotificationData()
                {
                    Title = title,
                    Date = GetDisplayDate(DateTime.UtcNow),
                    Description = description,
                    IsRead = false,
                    IsIncidentNotification = isIncidentNotification,
                    VideoUrl = url,
                    Id =  Id
                });
                // The list goes through DroidUtilities.GetManagedNotiFicationList, and the
                // returned list, not the input, is what gets stored.
                notificationList = DroidUtilities.GetManagedNotiFicationList(notificationList);

                SimpleStorage.SetContext(this);
                SimpleStorage.EditGroup("MkMobileStorage").Put<List<NotificationData>>("NotificationList", notificationList);
            }
            catch (System.Exception ex)
            {
                // Failures are logged to analytics and not rethrown.
                DroidUtilities.LogAnalytics("AddNotification", ex.Message, LogType.Exception);
            }
        }

        // Returns the input tagged as UTC and converted to device local time. For example, 14:00
        // UTC on a device at UTC+2 becomes 16:00.
        private DateTime GetDisplayDate(DateTime dateTime)
        {
            string uiFormatPattern = string.Empty;
            uiFormatPattern = ((SimpleDateFormat)Android.Text.Format.DateFormat.GetDateFormat(Android.App.Application.Context)).ToLocalizedPattern();

            dateTime.ToString(uiFormatPattern, System.Globalization.CultureInfo.InvariantCulture);
            var d = DateTime.SpecifyKind(dateTime, DateTimeKind.Utc);
            return d.ToLocalTime();
        }

        // Builds one notification and posts it through NotificationHelper. An empty sound selects
        // the fixed Bluetooth prompt; otherwise the badge decides which activity opens on tap.
        // Errors are logged to analytics and not rethrown.
        void ShowNotification(string sound, string title, string description, int badge, string videoURL,string data)
        {
            try
            {
                SimpleStorage.SetContext(Android.App.Application.Context);
                var emergencyDetails = SimpleStorage.EditGroup("MkMobileStorage").Get("EmergencyDetails", (EmergencyDetails)null);
                var emergencyGuid = emergencyDetails != null && emergencyDetails.IsFromNotification ? emergencyDetails.EcGuid : string.Empty;
                Intent resultIntent = new Intent();
                var notificationEntity = new NotificationEntity
                {
                    SmallIcon = Resource.Drawable.speaker_icon,
                    IsAutoCancel = true,
                };

                
                if (string.IsNullOrEmpty(sound))
                {
                    notificationEntity.BigText = EnterpriseHelper.GetTextForCurrentEnterprise(Android.App.Application.Context, "Please Turn ON Bluetooth to enable services.");
                    notificationEntity.ContentTitle = EnterpriseHelper.GetTextForCurrentEnterprise(Android.App.Application.Context, "GaldarixPresence");
                    notificationEntity.ContentText = EnterpriseHelper.GetTextForCurrentEnterprise(Android.App.Application.Context, "Please Turn ON Bluetooth to enable services.");
                    // Lights only, so the Bluetooth prompt makes no sound; message notifications
                    // in the other branch use both sound and lights.
                    notificationEntity.NotificationDefaults = NotificationDefaults.Lights;
                    notificationEntity.IsAutoCancel = true;
                    resultIntent = new Intent(this, typeof(MainActivity));
                }
                else
                {
                    notificationEntity.BigText = description;
                    notificationEntity.ContentTitle = title;
                    notificationEntity.ContentText = description;
                    notificationEntity.NotificationDefaults = NotificationDefaults.Sound | NotificationDefaults.Lights;
                    resultIntent = SetResultIntent(badge, videoURL,data);
                }

                if (resultIntent != null)
                {
                    // With request code 0 and UpdateCurrent, notifications whose intents match by
                    // component and action share one PendingIntent, and the newest extras replace
                    // the earlier ones. Android 12 and later require a mutability flag, which
                    // Immutable supplies.
                    PendingIntent resultPendingIntent = PendingIntent.GetActivity(this, 0, resultIntent, PendingIntentFlags.Immutable | PendingIntentFlags.UpdateCurrent);
                    notificationEntity.ContentIntent = resultPendingIntent;
                }

                var notificationHelper = new NotificationHelper(Android.App.Application.Context);

                notificationHelper.ShowNotification(notificationEntity);
            }
            catch (System.Exception ex)
            {
                DroidUtilities.LogAnalytics("ShowNotification", ex.Message, LogType.Exception);
            }
        }

        // Built the same way as the Bluetooth branch of ShowNotification, with the ble_ForLocation
        // string resource as text and MainActivity as the tap target.
        private void ShowLocationNotification()
        {
            try
            {

                Intent resultIntent = new Intent();

                var notificationEntity = new NotificationEntity
                {
                    SmallIcon = Resource.Drawable.speaker_icon,
                    IsAutoCancel = true,
                };


                    notificationEntity.BigText = EnterpriseHelper.GetTextForCurrentEnterprise(Android.App.Application.Context, GetString(Resource.String.ble_ForLocation));
                    notificationEntity.ContentTitle = EnterpriseHelper.GetTextForCurrentEnterprise(Android.App.Application.Context, "GaldarixPresence");
                    notificationEntity.ContentText = EnterpriseHelper.GetTextForCurrentEnterprise(Android.App.Application.Context, GetString(Resource.String.ble_ForLocation));
                    notificationEntity.NotificationDefaults = NotificationDefaults.Lights;
                    notificationEntity.IsAutoCancel = true;
                    resultIntent = new Intent(this, typeof(MainActivity));
                

                if (resultIntent != null)
                {
                    PendingIntent resultPendingIntent = PendingIntent.GetActivity(this, 0, resultIntent, PendingIntentFlags.Immutable | PendingIntentFlags.UpdateCurrent);
                    notificationEntity.ContentIntent = resultPendingIntent;
                }

                var notificationHelper = new NotificationHelper(Android.App.Application.Context);

                notificationHelper.ShowNotification(notificationEntity);
            }
            catch (System.Exception ex)
            {
                DroidUtilities.LogAnalytics("KPFirebase: ShowLocationNotification()", ex.Message, LogType.Exception);
            }
        }


        int CreateNotificationId()
        {
            // Next(8999) returns 0 to 8998, so the result lies between 1000 and 9998 inclusive. A
            // new Random is created on each call.
            Random _random = new Random();
            return _random.Next(9999 - 1000) + 1000;
        }

        // Maps a badge to the activity opened from the notification. Unknown badges open
        // MainActivity with IsForNotificationFragment set to "1". Every path returns a non-null
        // Intent.
        private Intent SetResultIntent(int badge, string videoURL,string data)
        {
            Intent resultIntent;
            switch (badge)
            {
                case (int)Constants.NoticationBadge.EmergencyReported:
                    resultIntent = new Intent(this, typeof(ActiveShooterActivity));
                    break;
                case (int)Constants.NoticationBadge.EmergencyResolved:
                    resultIntent = new Intent(this, typeof(MainActivity));
                    break;
                case (int)Constants.NoticationBadge.EmergencyReportApproved:
                    resultIntent = new Intent(this, typeof(EmergencyReportApproval));
                    break;
                case (int)Constants.NoticationBadge.EmergencyRejected:
                    resultIntent = new Intent(this, typeof(EmergencyRejected));
                    break;
                case (int)Constants.NoticationBadge.RespondingToEmergency:
                    resultIntent = new Intent(this, typeof(ActiveShooterActivity));
                    // ClearTop reuses an ActiveShooterActivity already in the task and clears the
                    // activities above it; the extra is passed as the string "1".
                    resultIntent.SetFlags(ActivityFlags.ClearTop);
                    resultIntent.PutExtra("IsTransferToSafetyStatus", "1");
                    break;
                case (int)Constants.NoticationBadge.RespondingToEmergencyWithVideo:
                    resultIntent = new Intent(this, typeof(VideoActivity));
                    resultIntent.PutExtra("IncidentUrl", videoURL);
                    break;
                case 40:
                    // The stored flag is written while the notification is being built, not when
                    // it is tapped.
                    SimpleStorage.EditGroup("MkMobileStorage").Put<bool>("IsGaldarixAlertRegistered", true);
                    resultIntent = new Intent(this, typeof(MainActivity));
                    resultIntent.PutExtra("IsForNotificationFragment", "");
                    break;
                case (int)Constants.NoticationBadge.AlarmPanelNotification:
                    // In the background, a tap opens MainActivity with "0". In the foreground, an
                    // empty Intent that names no activity is returned.
                    if (!quabeRa.Base.ApplicationState.IsAppInForground)
                    {
                        resultIntent = new Intent(this, typeof(MainActivity));
                        resultIntent.PutExtra("IsForNotificationFragment", "0");
                    }
                    else
                    {
                        resultIntent = new Intent();
                    }
                    break;
                default:
                    resultIntent = new Intent(this, typeof(MainActivity));
                    resultIntent.PutExtra("IsForNotificationFragment", "1");
                    break;
            }

            return resultIntent;
        }

        // Applies one emergency push to the stored EmergencyDetails and decides whether to show a
        // popup. Null data or a blank EcGuid changes nothing. A missing key throws
        // KeyNotFoundException and a non-numeric value throws FormatException; both end in the
        // catch of OnMessageReceived. Blank EmcType, BldgId or IsDrill values count as 0.
        private void ProcessEmcNotification(Dictionary<string, string> emcData, int badge, string sound, string descrption, string title, string actionTakenBy = "")
        {
            bool isShowEmergencPopup = false;
            if (emcData == null)
                return;

            var ecGUID = emcData["EcGuid"];
            var emcType = string.IsNullOrWhiteSpace(emcData["EmcType"]) ? 0 : Convert.ToInt32(emcData["EmcType"]);
            var bldgId = string.IsNullOrWhiteSpace(emcData["BldgId"]) ? 0 : Convert.ToInt32(emcData["BldgId"]);
            var isDrill = string.IsNullOrWhiteSpace(emcData["IsDrill"]) ? 0 : Convert.ToInt32(emcData["IsDrill"]);
            var displayMessage = $"{descrption}{System.Environment.NewLine}{System.Environment.NewLine} {actionTakenBy}";
            if (string.IsNullOrWhiteSpace(ecGUID))
                return;

            EmergencyDetails emergencyDetails = SimpleStorage.EditGroup("MkMobileStorage").Get("EmergencyDetails", (EmergencyDetails)null);
            EmergencyDetails emergencyDetailsEntity;
            switch (badge)
            {
                case (int)Constants.NoticationBadge.EmergencyReported:
                    // A popup shows unless the stored record already has this EcGuid and the
                    // Reported status. For example, a repeated Reported push for the same
                    // emergency updates storage but shows nothing.
                    isShowEmergencPopup = emergencyDetails == null || emergencyDetails.EcGuid != ecGUID ||
                                          emergencyDetails.EmergencyStatus != (int)Constants.EmergencyStatus.Reported;
                    emergencyDetailsEntity = new EmergencyDetails(ecGUID, true, true, (int)Constants.EmergencyStatus.Reported, true, title, descrption);

                    // Type, drill mode and building are set only when EmcType is nonzero, and
                    // IsDrill must be exactly 1 for drill mode.
                    if (emcType != 0)
                    {
                        emergencyDetailsEntity.EmergencyType = emcType;
                        emergencyDetailsEntity.IsDrillMode = isDrill == 1;
                        emergencyDetailsEntity.BuildingId = bldgId;
                    }

                    // Reported and approved states are saved through
                    // DroidUtilities.SetEmergencyResponceData, while resolved and rejected states
                    // are put into storage directly.
                    DroidUtilities.SetEmergencyResponceData(Android.App.Application.Context, emergencyDetailsEntity);
                    if (!string.IsNullOrEmpty(sound))
                    {
                        // Only messages that carry a sound trigger DroidUtilities.NotifyEmergency.
                        DroidUtilities.NotifyEmergency(Android.App.Application.Context, string.Empty);
                    }
                    //don't show popup if emergency already reported
                    if (DroidBleService.IsScreenOn && isShowEmergencPopup)
                    {
                        // With the screen off, storage still changes but no popup is queued.
                        ShowDialog(title, displayMessage, (int)Constants.NoticationBadge.EmergencyReported);
                    }
                    break;

                case (int)Constants.NoticationBadge.EmergencyReportApproved:
                    isShowEmergencPopup = emergencyDetails == null || emergencyDetails.EcGuid != ecGUID ||
                                          emergencyDetails.EmergencyStatus != (int)Constants.EmergencyStatus.ReportApproval;
                    emergencyDetailsEntity = new EmergencyDetails(ecGUID, true, true, (int)Constants.EmergencyStatus.ReportApproval, true, title, descrption);
                    if (emcType != 0)
                    {
                        emergencyDetailsEntity.EmergencyType = emcType;
                        emergencyDetailsEntity.IsDrillMode = isDrill == 1;
                        emergencyDetailsEntity.BuildingId = bldgId;
                    }
                    DroidUtilities.SetEmergencyResponceData(Android.App.Application.Context, emergencyDetailsEntity);
                    if (!string.IsNullOrEmpty(sound))
                    {
                        DroidUtilities.NotifyEmergency(Android.App.Application.Context, string.Empty);
                    }
                    //don't show popup if emergency already reported
                    if (DroidBleService.IsScreenOn && isShowEmergencPopup)
                    {
                        ShowDialog(title, displayMessage, (int)Constants.NoticationBadge.EmergencyReportApproved);
                    }

                    break;

                case (int)Constants.NoticationBadge.EmergencyResolved:
                    // Unlike the other cases, this popup test ignores the GUID. Any stored
                    // Resolved status suppresses the popup, and having no stored record shows it.
                    isShowEmergencPopup = emergencyDetails == null || emergencyDetails.EmergencyStatus != (int)Constants.EmergencyStatus.Resolved;
                    // A resolution for an emergency other than the stored one leaves the stored
                    // record untouched.
                    if (emergencyDetails == null || emergencyDetails.EcGuid.Equals(ecGUID, StringComparison.OrdinalIgnoreCase))
                    {
                        emergencyDetailsEntity = new EmergencyDetails(ecGUID, false, false, (int)Constants.EmergencyStatus.Resolved, true, title, descrption);

                        if (emcType != 0)
                        {
                            emergencyDetailsEntity.EmergencyType = emcType;
                            emergencyDetailsEntity.IsDrillMode = isDrill == 1;
                            emergencyDetailsEntity.BuildingId = bldgId;
                        }

                        SimpleStorage.EditGroup("MkMobileStorage").Put<EmergencyDetails>("EmergencyDetails", emergencyDetailsEntity);
                    }

                    // Cached live-update messages and the stored VirtualRoomResponse are cleared
                    // for every resolution, whether or not the GUID matched.
                    LiveUpdatesFragment.messageListData = null;
                    SimpleStorage.EditGroup("MkMobileStorage").Put<string>("VirtualRoomResponse", string.Empty);

                    //don't show popup if emergency already resolved
                    if (DroidBleService.IsScreenOn && isShowEmergencPopup)
                    {
                        ShowDialog(title, displayMessage, (int)Constants.NoticationBadge.EmergencyResolved);
                    }
                    break;

                case (int)Constants.NoticationBadge.EmergencyRejected:
                    //don't show popup if already rejected
                    isShowEmergencPopup = emergencyDetails == null || emergencyDetails.EcGuid != ecGUID ||
                                          emergencyDetails.EmergencyStatus != (int)Constants.EmergencyStatus.ReportRejected;
                    emergencyDetailsEntity = new EmergencyDetails(ecGUID, false, false, (int)Constants.EmergencyStatus.ReportRejected, true, title, descrption);

                    if (emcType != 0)
                    {
                        emergencyDetailsEntity.EmergencyType = emcType;
                        emergencyDetailsEntity.IsDrillMode = isDrill == 1;
                        emergencyDetailsEntity.BuildingId = bldgId;
                    }

                    SimpleStorage.EditGroup("MkMobileStorage").Put<EmergencyDetails>("EmergencyDetails", emergencyDetailsEntity);

                    // A rejection resets the live-update cache to an empty list rather than to
                    // null.
                    LiveUpdatesFragment.messageListData = new List<Galdarix.Ble.DataContracts.GetEmergencyReportInfo>();
                    if (DroidBleService.IsScreenOn && isShowEmergencPopup)
                    {
                        ShowDialog(title, displayMessage, (int)Constants.NoticationBadge.EmergencyRejected);
                    }
                    break;
            }
        }

        // Android views must be used on the main thread, so the work is posted to the main looper.
        // Any earlier popup is dismissed first, and if there is no current activity nothing new is
        // shown. Badges without a case below leave no popup on screen.
        private void ShowDialog(string title, string message, int badge)
        {
            new Handler(Looper.MainLooper).Post(new Runnable(() =>
            {
                try
                {
                    DroidUtilities.DismissAlertDialog(alertDialog);

                    if (quabeRa.Base.ApplicationState.CurrentActivity == null)
                    {
                        return;
                    }
                    var currentActivity = quabeRa.Base.ApplicationState.CurrentActivity;
                    switch (badge)
                    {
                        case (int)Constants.NoticationBadge.EmergencyReported:
                            alertDialog = DroidUtilities.ShowAlertBox(currentActivity, title, message, () => DroidUtilities.OnEmgReportedPopupClick());
                            break;
                        case (int)Constants.NoticationBadge.EmergencyResolved:
                            alertDialog = DroidUtilities.ShowAlertBox(currentActivity, title, message, () => DroidUtilities.OnEmgResolvedPoupClick());
                            break;
                        case (int)Constants.NoticationBadge.EmergencyReportApproved:
                            alertDialog = DroidUtilities.ShowAlertBox(currentActivity, title, message, () => DroidUtilities.OnEmgReportApprovalPopupClick());
                            break;
                        case (int)Constants.NoticationBadge.EmergencyRejected:
                            alertDialog = DroidUtilities.ShowAlertBox(currentActivity, title, message, () => DroidUtilities.OnEmgRejectedddPopupClick());
                            break;
                    }
                }
                catch (System.Exception ex)
                {
                    Log.Debug("GCMIntentService", "Exception: " + "ShowDialog" + " " + ex.Message);
                }
            }));
        }
    }
}
