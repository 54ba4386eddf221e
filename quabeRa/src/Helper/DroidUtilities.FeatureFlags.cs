/*
 * Helpers for the Android app's daily schedule, feature gates and entry/exit bookkeeping, sharing
 * one storage group, "MkMobileStorage", through SimpleStorage and the static state of
 * DroidBleService. Daily start and end alarms are PendingIntent broadcasts to
 * ScheduleDailyReceiver, told apart by action string and request code. The cancel and lookup
 * methods must use the same action and code pairs, or a lookup will not find what a cancel
 * removed. Most feature checks read a stored list or flag and return a default when nothing is
 * stored. Entry and exit results go into rolling seven-day lists, and failed ones are sent again
 * in one batch and put back if sending fails. Methods that read storage call
 * SimpleStorage.SetContext first, so the group resolves against the application context.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using AndroidX.Lifecycle;
using Galdarix.Ble.DataContracts;
using alraVo.Common;
using quabeRa.Activities;
using quabeRa.Model;
using Newtonsoft.Json;
using PerpetualEngine.Storage;
using AlertRequest = Galdarix.Ble.DataContracts.AlertRequest;
using CardholderDetails = Galdarix.Ble.DataContracts.CardholderDetails;
using IOException = Java.IO.IOException;
using Location = Android.Locations.Location;
using PowerManager = Android.OS.PowerManager;
using Settings = Android.Provider.Settings;

namespace quabeRa.Helper
{
    public static partial class DroidUtilities
    {
        /// <summary>
        /// The address of the app's service.
        /// </summary>
        const string galdarixBle_Url = "https://ble.example/BleService/API/";

        /// <summary>
        /// Cancel alarm
        /// </summary>
        public static void CancelDailyAlarm(Context context, string action)
        {
            // Failures are only logged, so a caller cannot tell whether any alarm was cancelled.
            try
            {
                using (var intent = new Intent(context, typeof(ScheduleDailyReceiver)))
                {
                    // An empty action cancels both the start and the end alarm, and either known
                    // action cancels only its own. Any other string matches no case and does
                    // nothing.
                    switch (action)
                    {
                        case "":
                            // One Intent is reused for both alarms, so its action is set just
                            // before each cancel. PendingIntent matching compares the action, and
                            // a wrong action would leave the real alarm in place.
                            intent.SetAction("com.galdarix.ScheduleDailyReceiver");
                            CancelStartAlarm(context, intent);
                            intent.SetAction("com.galdarix.ScheduleDailyEndReceiver");
                            CancelEndAlarm(context, intent);
                            break;
                        case "com.galdarix.ScheduleDailyReceiver":
                            intent.SetAction(action);
                            CancelStartAlarm(context, intent);
                            break;
                        case "com.galdarix.ScheduleDailyEndReceiver":
                            intent.SetAction(action);
                            CancelEndAlarm(context, intent);
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception message goes to analytics and the method returns normally.
                LogAnalytics(nameof(CancelDailyAlarm), ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Cancels the end alarm, which uses request code 300876, the same code
        /// IsDailyAlarmScheduled checks for the end alarm. CancelCurrent removes any matching
        /// PendingIntent and makes a new one, and that new one is then cancelled at AlarmManager
        /// and on itself.
        /// </summary>
        private static void CancelEndAlarm(Context context, Intent intent)
        {
            using (var pendingIntentExit = PendingIntent.GetBroadcast(context,
               300876, intent,
               PendingIntentFlags.CancelCurrent | PendingIntentFlags.Immutable))
            using (var exAlarm = (AlarmManager)context.GetSystemService(Context.AlarmService))
            {
                exAlarm?.Cancel(pendingIntentExit);
                // Cancelling the PendingIntent itself, and not only the alarm, makes later
                // NoCreate lookups in IsDailyAlarmScheduled return null.
                pendingIntentExit.Cancel();
            }
        }

        /// <summary>
        /// Counterpart of CancelEndAlarm for the start alarm, keyed by request code 300875 and the
        /// ScheduleDailyReceiver action.
        /// </summary>
        private static void CancelStartAlarm(Context context, Intent intent)
        {
            using (var pendingIntent = PendingIntent.GetBroadcast(context,
              300875, intent,
              PendingIntentFlags.CancelCurrent | PendingIntentFlags.Immutable))
            using (var inAlarm = (AlarmManager)context.GetSystemService(Context.AlarmService))
            {
                inAlarm?.Cancel(pendingIntent);
                pendingIntent.Cancel();
            }
        }

        /// <summary>
        /// Tells whether both daily alarms exist by asking for their PendingIntents with NoCreate,
        /// which returns null instead of creating one when none matches. The intent, action and
        /// request code must equal the ones used when the alarms were set.
        /// </summary>
        public static bool IsDailyAlarmScheduled(Context appContext)
        {
            var intent = new Intent(appContext, typeof(ScheduleDailyReceiver));
            intent.SetAction("com.galdarix.ScheduleDailyReceiver");
            bool entry;
            // From API level 31 the extra flag from PendingIntentsFlag() is added to the lookup,
            // since Android 12 and later want a mutability flag on PendingIntents.
            if ((int)global::Android.OS.Build.VERSION.SdkInt >= 31)
            {
                entry = PendingIntent.GetBroadcast(appContext, 300875, intent, PendingIntentFlags.NoCreate | PendingIntentsFlag()) != null;
            }
            else
            {
                entry = PendingIntent.GetBroadcast(appContext, 300875, intent, PendingIntentFlags.NoCreate) != null;
            }

            var exitIntent = new Intent(appContext, typeof(ScheduleDailyReceiver));
            exitIntent.SetAction("com.galdarix.ScheduleDailyEndReceiver");
            bool exit;
            if ((int)global::Android.OS.Build.VERSION.SdkInt >= 31)
            {
                exit = PendingIntent.GetBroadcast(appContext, 300876, exitIntent, PendingIntentFlags.NoCreate | PendingIntentsFlag()) != null;
            }
            else
            {
                exit = PendingIntent.GetBroadcast(appContext, 300876, exitIntent, PendingIntentFlags.NoCreate) != null;
            }

            // The schedule counts only when both alarms are found. With just one of them, the
            // result is false.
            return entry && exit;
        }

        //Schedule service action on daily basis
        public static bool DailyScheduleAction(int days)
        {
            // Tells whether today is one of the days set in the bitmask days: Sunday 1, Monday 2,
            // Tuesday 4, Wednesday 8, Thursday 16, Friday 32, Saturday 64. For example, days = 42
            // (2 + 8 + 32) gives true only on Monday, Wednesday and Friday, and days = 0 always
            // gives false.
            var status = false;
            // DayOfWeek.ToString returns the enum name in English whatever the culture, and it is
            // lower-cased to compare with the lower-cased WorkingDay names.
            var dayOfWeek = DateTime.Now.DayOfWeek.ToString().ToLowerInvariant();

            if ((days & 1) == 1)
            {
                if (dayOfWeek.Equals(nameof(WorkingDay.Sunday).ToLowerInvariant()))
                {
                    status = true;
                }
            }
            if ((days & 2) == 2)
            {
                if (dayOfWeek.Equals(nameof(WorkingDay.Monday).ToLowerInvariant()))
                {
                    status = true;
                }
            }
            if ((days & 4) == 4)
            {
                if (dayOfWeek.Equals(nameof(WorkingDay.Tuesday).ToLowerInvariant()))
                {
                    status = true;
                }
            }
            if ((days & 8) == 8)
            {
                if (dayOfWeek.Equals(nameof(WorkingDay.Wednesday).ToLowerInvariant()))
                {
                    status = true;
                }
            }
            if ((days & 16) == 16)
            {
                if (dayOfWeek.Equals(nameof(WorkingDay.Thursday).ToLowerInvariant()))
                {
                    status = true;
                }
            }
            if ((days & 32) == 32)
            {
                if (dayOfWeek.Equals(nameof(WorkingDay.Friday).ToLowerInvariant()))
                {
                    status = true;
                }
            }
            if ((days & 64) == 64)
            {
                if (dayOfWeek.Equals(nameof(WorkingDay.Saturday).ToLowerInvariant()))
                {
                    status = true;
                }
            }
            return status;
        }

        //check Alert Reader
        public static bool AlertReader(BleReaderDetails readerDetail)
        {
            // Bit test on ReaderType. It is true when the ALERTREADER bit is set, even if other
            // type bits are set as well.
            return (readerDetail.ReaderType & (int)GaldarixReaderType.ALERTREADER) == (int)GaldarixReaderType.ALERTREADER;
        }

        //To Stop service on a Holiday
        public static void StopServiceOnHoliday(Context context)
        {
            // Stops the BLE service when the current time is outside the user's working hours, or
            // today is not a working day, and no reader has been read for the slide margin.
            try
            {
                SimpleStorage.SetContext(global::Android.App.Application.Context);
                var userPref = SimpleStorage.EditGroup("MkMobileStorage").Get<List<AppPreferences>>("UserPreferences", new List<AppPreferences>());
                // The three preferences are looked up by Id. If one is missing, FirstOrDefault
                // returns null and reading Value throws, and the catch below only logs it.
                var wrkDays = userPref.FirstOrDefault(x => x.Id == (int)AppPreferencesEnum.WorkDaysSetting).Value;
                var empEndTime = userPref.FirstOrDefault(x => x.Id == (int)AppPreferencesEnum.OutTimeSetting).Value + Constants.EndTimeMargin;
                var empStartTime = userPref.FirstOrDefault(x => x.Id == (int)AppPreferencesEnum.IntimeSetting).Value - Constants.StartTimeMargin;
                var time = DateTime.Now;
                // Clock time as minutes since midnight, on the same scale as the stored in and out
                // times: 14:30 gives 14 * 60 + 30 = 870.
                var currentTime = (time.Hour * 60) + time.Minute;
                // A reader seen within the last SlideTimeMargin minutes keeps the service running,
                // even outside working hours.
                if (DroidBleService.LastReadTime.AddMinutes(Constants.SlideTimeMargin) <= DateTime.Now)
                {
                    // The end time has EndTimeMargin added and the start time has StartTimeMargin
                    // taken off, so the window is wider than the stored hours on both sides.
                    if (empEndTime < currentTime || currentTime < empStartTime || !DailyScheduleAction(wrkDays))
                    {
                        if (IsBleServiceRunning(global::Android.App.Application.Context))
                        {
                            if (!DroidBleService.IsScreenOn)
                            {
                                // With the screen off the whole process is killed here, so the log
                                // line and StopBleService below run only while the screen is on.
                                global::Android.OS.Process.KillProcess(global::Android.OS.Process.MyPid());
                            }
                            LogAnalytics(nameof(StopServiceOnHoliday), "StopServiceOnHoliday Stopping BleService", LogType.Info);
                            StopBleService();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Debug("Error", ex.Message);
            }
        }

        /// <summary>
        /// Shows a one-button message dialog built from the ItemCommonAlert layout. The name row
        /// and the negative button are hidden, and "Ok" only dismisses the dialog.
        /// </summary>
        public static void ShowPopUp(Context context, string message)
        {
            var alter = new global::Android.App.AlertDialog.Builder(context);
            var view = LayoutInflater.FromContext(context).Inflate(Resource.Layout.ItemCommonAlert, null);
            alter.SetView(view);
            view.FindViewById<LinearLayout>(Resource.Id.llName).Visibility = ViewStates.Gone;
            var tvMessage = view.FindViewById<TextView>(Resource.Id.tvMessage);
            var btnPositive = view.FindViewById<Button>(Resource.Id.btnPositive);
            var btnNegative = view.FindViewById<Button>(Resource.Id.btnNegative);
            OverrideFontsToAvenir(context, AvenirFontSize.Medium, tvMessage);
            OverrideFontsToAvenir(context, AvenirFontSize.Heavy, btnPositive);
            OverrideFontsToAvenir(context, AvenirFontSize.Heavy, btnNegative);
            var alertDialog = alter.Create();
            btnPositive.Text = "Ok";
            btnPositive.Click += (s, e) =>
            {
                DismissAlertDialog(alertDialog);
            };
            btnNegative.Visibility = ViewStates.Gone;
            tvMessage.Text = message;
            alertDialog.Show();
        }

        /// <summary>
        /// Reads the "CheckUpdatesVisible" string from the application's manifest meta-data. If the
        /// manifest has no meta-data, MetaData is null and this throws.
        /// </summary>
        public static string GetCheckButtonVisibilityStatus(Context context)
        {
            return context.PackageManager.GetApplicationInfo(context.PackageName, PackageInfoFlags.MetaData).MetaData.GetString("CheckUpdatesVisible");
        }

        /// <summary>
        /// Reads the "ObvemexCom" string from the manifest meta-data, with the same null-MetaData
        /// rule as GetCheckButtonVisibilityStatus.
        /// </summary>
        public static string GetObvemexDomainFromManifest(Context context)
        {
            return context.PackageManager.GetApplicationInfo(context.PackageName, PackageInfoFlags.MetaData).MetaData.GetString("ObvemexCom");
        }

        /// <summary>
        /// The e-mail domain of the Irvine enterprise, from the manifest's "IrvineCom" meta-data.
        /// </summary>
        public static string GetIrvineDomainFromManifest(Context context)
        {
            // Same lookup as the other manifest getters, keyed by "IrvineCom".
            return context.PackageManager.GetApplicationInfo(context.PackageName, PackageInfoFlags.MetaData).MetaData.GetString("IrvineCom");
        }

        /// <summary>
        /// Decides whether a scan result should be handled. Non-elevator readers always pass. An
        /// elevator reader passes while its ElevatorReaderFlag is false, and on that pass the flag
        /// takes the scan record's EPAckFlag. Once the flag becomes true, later calls return false.
        /// If EPAckFlag was false, the flag stays false and the next call passes again.
        /// </summary>
        public static bool ElevatorOperation(BleReaderDetails blereaderdetail, ScanRecord scanRecord)
        {
            if (ElevatorReader(blereaderdetail))
            {
                if (blereaderdetail.ElevatorReaderFlag)
                {
                    return false;
                }
                else
                {
                    blereaderdetail.ElevatorReaderFlag = scanRecord.EPAckFlag;
                    return true;
                }
            }
            else
            {
                return true;
            }
        }

        public static bool GlimpseReaderFlag(ReaderDetails readerDetail)
        {
            // Bit test for the SIGHT reader type, the same way AlertReader tests ALERTREADER.
            return (readerDetail.ReaderType & (int)GaldarixReaderType.SIGHT) == (int)GaldarixReaderType.SIGHT;
        }

        /// <summary>
        /// True when the stored enterprise subscriptions contain the Glimpse module. No stored list
        /// counts as no subscription.
        /// </summary>
        public static bool GlimpseEnable()
        {
            SimpleStorage.SetContext(global::Android.App.Application.Context);
            return SimpleStorage.EditGroup("MkMobileStorage").Get<List<EnterpriseSubscription>>("EnterpriseSubscriptions", new List<EnterpriseSubscription>()).FirstOrDefault(x => x.ModuleId == (int)SubscriptionModuleIds.Glimpse) != null;
        }

        /// <summary>
        /// Same check as GlimpseEnable for the RemoteUnlock module, using List.Exists.
        /// </summary>
        public static bool RemoteUnlockEnable()
        {
            SimpleStorage.SetContext(global::Android.App.Application.Context);
            return SimpleStorage.EditGroup("MkMobileStorage").Get<List<EnterpriseSubscription>>("EnterpriseSubscriptions", new List<EnterpriseSubscription>()).Exists(x => x.ModuleId == (int)SubscriptionModuleIds.RemoteUnlock);
        }

        public static bool IsAnyOverlayReaderInScope()
        {
            var readerList = SimpleStorage.EditGroup("MkMobileStorage").Get<List<BleReaderDetails>>("BleReaderDetailsList");
            // True only when a reader list is stored and at least one reader has an overlay config
            // type. No SetContext call is made here, so it relies on SimpleStorage having been
            // given a context earlier.
            return !(readerList == null || readerList != null && !readerList.Any(x => CommonHelper.IsConfigReaderTypeOverlay(x.ConfigType)));
        }

        /// <summary>
        /// Returns the stored "IsParkerFlag" as an int, or 0 when it was never stored.
        /// </summary>
        public static int ShowEditParkingProfile()
        {
            SimpleStorage.SetContext(global::Android.App.Application.Context);
            return SimpleStorage.EditGroup("MkMobileStorage").Get<int>("IsParkerFlag", 0);
        }

        /// <summary>
        /// Returns the stored "IsSymPark" flag, or false when it was never stored.
        /// </summary>
        public static bool UserHasTORRAVIOAccess()
        {
            SimpleStorage.SetContext(global::Android.App.Application.Context);
            return SimpleStorage.EditGroup("MkMobileStorage").Get<bool>("IsSymPark", false);
        }

        /// <summary>
        /// Picks the building in order: the last found reader's BuildingId if it is above 0, then
        /// the stored "BuildingId", then "DefaultBuildingId". The result is 0 when none is set.
        /// </summary>
        public static int GetCurrentBuilding()
        {
            int buildingId;
            if (DroidBleService.LastFoundReader != null && DroidBleService.LastFoundReader.BuildingId > 0)
            {
                buildingId = DroidBleService.LastFoundReader.BuildingId;
            }
            else
            {
                buildingId = SimpleStorage.EditGroup("MkMobileStorage").Get<int>("BuildingId", 0);
                if (buildingId == 0)
                {
                    buildingId = SimpleStorage.EditGroup("MkMobileStorage").Get<int>("DefaultBuildingId", 0);
                }
            }
            return buildingId;
        }

        /// <summary>
        /// True when the reader institution subscriptions include the smart elevator module. Any
        /// error while reading is logged and gives false.
        /// </summary>
        public static bool ShowElevatorPreferences()
        {
            var showElevatorPreferences = false;
            try
            {
                SimpleStorage.SetContext(global::Android.App.Application.Context);
                var modulesList = SimpleStorage.EditGroup("MkMobileStorage").Get<List<InstitutionSubscription>>("ReaderInstSubscriptionList", new List<InstitutionSubscription>());
                showElevatorPreferences = modulesList?.Any(x => x.ModuleId == Constants.SmartElevatorModuleID) == true;
            }
            catch (Exception ex)
            {
                Log.Debug(nameof(ShowElevatorPreferences) + " : ", ex.Message);
            }
            return showElevatorPreferences;
        }

        //Fill Glimpse Reader List
        public static List<GlimpseReader> FillGlimpseReaderList(ServiceResponse<AuthorizedReadersResponse> authorizedReadersResponse)
        {
            // Builds the Glimpse readers shown to the user from the authorized readers response,
            // keeping at most three readers with the SIGHT bit, in list order.
            var glimpseReaderList = new List<GlimpseReader>();
            try
            {
                var location = string.Empty;
                var isFitnessReader = false;
                if (authorizedReadersResponse.Data == null)
                {
                    // No data gives null, not an empty list, so callers must handle both.
                    return null;
                }
                foreach (var detail in authorizedReadersResponse.Data.AuthorizedReadersList)
                {
                    if (GlimpseReaderFlag(detail))
                    {
                        // Once three readers have been collected, the loop stops, so later SIGHT
                        // readers are skipped.
                        if (glimpseReaderList.Count >= 3)
                        {
                            break;
                        }
                        location = string.Empty;
                        isFitnessReader = false;
                        var bldLoc = authorizedReadersResponse.Data.BuildingLocations.FirstOrDefault(x => x.BuildingId == detail.BuildingId);
                        if (bldLoc != null)
                        {
                            location = bldLoc.BuildingAddress;
                        }

                        // Matching is case-insensitive: a description such as "Fitness Gate" marks
                        // the reader as a fitness center. A null Description throws, which ends
                        // the loop.
                        isFitnessReader |= detail.Description.ToLower().Contains("fitness");
                        var item = new GlimpseReader
                        {
                            vObjectID = detail.vObjectID,
                            ReaderId = detail.ReaderId,
                            Description = detail.Description,
                            Location = location,
                            FitnessCenter = isFitnessReader
                        };
                        glimpseReaderList.Add(item);
                    }
                }
            }
            catch (Exception ex)
            {
                // After an exception, the readers collected so far are still returned.
                Log.Debug(nameof(FillGlimpseReaderList) + " : ", ex.Message);
            }
            return glimpseReaderList;
        }

        /// <summary>
        /// Returns the installed version compared with the "AppVersion" stored from the API:
        /// negative if installed is older, positive if newer, 0 if equal or if nothing is stored.
        /// For example, installed "2.3.1" against stored "2.4.0" gives -1.
        /// </summary>
        public static int CompareVersion()
        {
            SimpleStorage.SetContext(global::Android.App.Application.Context);
            var apiVersion = SimpleStorage.EditGroup("MkMobileStorage").Get<string>("AppVersion", string.Empty);
            var currentAppVersion = global::Android.App.Application.Context.PackageManager.GetPackageInfo(global::Android.App.Application.Context.PackageName, 0).VersionName;
            if (!string.IsNullOrEmpty(apiVersion))
            {
                // Version parsing throws on strings that are not dotted numbers, and nothing here
                // catches that, so it reaches the caller.
                var version = new Version(currentAppVersion);
                var onlineVersion = new Version(apiVersion);
                return version.CompareTo(onlineVersion);
            }
            return 0;
        }

        /// <summary>
        /// Formats the matching building as "(number) address". For example, BuildingNumber 7 with
        /// address A gives "(7) A". A null list or an unknown id gives an empty string.
        /// </summary>
        public static string GetBuildingAddress(List<BuildingLocations> buildingLocations, int buildingId)
        {
            if (buildingLocations != null)
            {
                var selectedBuilding = buildingLocations.Where(x => x.BuildingId == buildingId).FirstOrDefault();
                if (selectedBuilding != null)
                {
                    return "(" + selectedBuilding.BuildingNumber + ")" + " " + selectedBuilding.BuildingAddress;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Stores the emergency state from a service response. An existing stored record is updated
        /// in place, and otherwise a new one is created, then the drill, type, building and
        /// extra-info fields are set.
        /// </summary>
        public static void SetEmergencyResponceData(Context appContext, ServiceResponse<EmergencyResponse> response, string additionalInfo = "")
        {
            SimpleStorage.SetContext(appContext);
            EmergencyDetails emcDetails = SimpleStorage.EditGroup("MkMobileStorage").Get<EmergencyDetails>("EmergencyDetails", new EmergencyDetails());
            // A stored EcGuid means a record already exists. Updating it with SetData keeps its
            // other fields, where a new object would start from defaults.
            if (!string.IsNullOrEmpty(emcDetails.EcGuid))
            {
                // The last three arguments are always false and two empty strings here, whatever
                // was stored before.
                emcDetails.SetData(response.Data.EcGuid, response.Data.IsEmergencyInitiated, response.Data.IsIcApprovalRequired, (int)response.Data.Status, false, "", "");
            }
            else
            {
                emcDetails = new EmergencyDetails(response.Data.EcGuid, response.Data.IsEmergencyInitiated, response.Data.IsIcApprovalRequired, (int)response.Data.Status, false, "", "");
            }
            emcDetails.IsDrillMode = response.Data.IsDrilMode;
            emcDetails.EmergencyType = (int)response.Data.EmergencyType;
            emcDetails.BuildingId = response.Data.BuildingId;
            emcDetails.AdditionalInfo = additionalInfo;
            SimpleStorage.EditGroup("MkMobileStorage").Put<EmergencyDetails>("EmergencyDetails", emcDetails);
        }

        /// <summary>
        /// Merges emergency details from another source into the stored record. The type-dependent
        /// fields are copied only when the incoming details have an emergency type.
        /// </summary>
        public static void SetEmergencyResponceData(Context appContext, EmergencyDetails emcDetails)
        {
            SimpleStorage.SetContext(appContext);
            EmergencyDetails storageEmgDetails = SimpleStorage.EditGroup("MkMobileStorage").Get<EmergencyDetails>("EmergencyDetails", new EmergencyDetails());
            if (!string.IsNullOrEmpty(storageEmgDetails.EcGuid))
            {
                storageEmgDetails.SetData(emcDetails.EcGuid, emcDetails.IsEmergencyInitiated, emcDetails.IsIcApprovalRequired, emcDetails.EmergencyStatus, false, "", "");
            }
            else
            {
                storageEmgDetails = new EmergencyDetails(emcDetails.EcGuid, emcDetails.IsEmergencyInitiated, emcDetails.IsIcApprovalRequired, emcDetails.EmergencyStatus, false, "", "");
            }
            // Incoming details without a type leave the stored type fields as they are.
            if (emcDetails.EmergencyType != (int)EmergencyType.None)
            {
                storageEmgDetails.EmergencyType = emcDetails.EmergencyType;
                storageEmgDetails.IsDrillMode = emcDetails.IsDrillMode;
                storageEmgDetails.BuildingId = emcDetails.BuildingId;
                storageEmgDetails.Title = storageEmgDetails.Title;
                storageEmgDetails.AdditionalInfo = emcDetails.AdditionalInfo;
            }
            else if (storageEmgDetails.EmergencyType == (int)EmergencyType.None)
            {
                //GetEmergencyDetails
                Task.Factory.StartNew(() =>
                {
                    // When neither side has an emergency type, the initiator details are requested
                    // on a background task using the stored EcGuid, and the method does not wait
                    // for it.
                    var request = new EmergencyInitiatorDetailsRequest() { EmergencyId = new Guid(storageEmgDetails.EcGuid) };
                    ServiceHelper.PostEmergencyInitiatorDetails(global::Android.App.Application.Context, request);
                });
            }
            // The record is written back on every path, before the background request finishes.
            SimpleStorage.EditGroup("MkMobileStorage").Put<EmergencyDetails>("EmergencyDetails", storageEmgDetails);
        }

        /// <summary>
        /// Trims the notification list: null stays null and an empty list comes back as is. Over
        /// 200 items only the 10 newest are kept, and otherwise the list is pruned by date.
        /// </summary>
        public static List<NotificationData> GetManagedNotiFicationList(List<NotificationData> notificationList)
        {
            if (notificationList == null)
            {
                return null;
            }
            if (notificationList.Count == 0)
            {
                return notificationList;
            }
            // After the descending sort, the first item has the newest date, and that date is the
            // start point for the 30-day check below.
            var sortArr = notificationList.OrderByDescending(a => a.Date).ToList();
            var oldestDate = sortArr.First().Date;
            var StartDate = Convert.ToDateTime(oldestDate);
            var endDate = StartDate.AddDays(30);
            // For example, 250 notifications are sorted oldest first and the first 240 are
            // removed, leaving the 10 newest. This branch returns a new list and leaves the
            // caller's list untouched.
            if (notificationList.Count > 200)
            {
                notificationList = notificationList.OrderBy(a => a.Date).ToList();
                var deleteCount = notificationList.Count - 10;
                notificationList.RemoveRange(0, deleteCount);
            }
            else if (DateTime.Now >= endDate)
            {
                // Runs only when 30 days or more have passed since the newest notification. It
                // removes items dated before that newest date from the caller's own list, so the
                // caller sees the change.
                notificationList.RemoveAll(s => s.Date < StartDate);
            }
            return notificationList;
        }

        /// <summary>
        /// Restarts the app by setting an alarm that fires AppRestartReceiver one second later,
        /// then killing the current process. IsScreenOn is passed to the receiver as an extra.
        /// </summary>
        public static void KillProcessAndRestart(bool IsScreenOn = false)
        {
            try
            {
                // The flag is set before the kill so code that checks IsRestart during shutdown
                // can see it.
                IsRestart = true;
                LogAnalytics(nameof(KillProcessAndRestart), "Restart Process", LogType.Info);
                var intent = new Intent(global::Android.App.Application.Context, typeof(AppRestartReceiver));
                intent.PutExtra("IsScreenOn", IsScreenOn);
                PendingIntent pendingIntent;
                if ((int)global::Android.OS.Build.VERSION.SdkInt >= 31)
                {
                    // Request code 1234 with UpdateCurrent reuses the same PendingIntent on
                    // repeated calls and replaces its extras with the latest IsScreenOn.
                    pendingIntent = PendingIntent.GetBroadcast(global::Android.App.Application.Context, 1234, intent, PendingIntentFlags.UpdateCurrent | PendingIntentsFlag());
                }
                else
                {
                    pendingIntent = PendingIntent.GetBroadcast(global::Android.App.Application.Context, 1234, intent, PendingIntentFlags.UpdateCurrent);
                }
                AlarmManager alarmManager = global::Android.App.Application.Context.GetSystemService(Context.AlarmService) as AlarmManager;
                // An RTC wakeup alarm 1000 ms from now that is allowed while the device is idle,
                // so the restart still happens after the process is gone.
                SetExactAndAllowWhileIdleCompact(alarmManager, AlarmType.RtcWakeup, Java.Lang.JavaSystem.CurrentTimeMillis() + 1000L, pendingIntent);
                // Nothing after this line runs when the kill succeeds.
                global::Android.OS.Process.KillProcess(global::Android.OS.Process.MyPid());
            }
            catch
            {
                LogAnalytics(nameof(KillProcessAndRestart), "KillProcessAndRestart ex block", LogType.Info);
            }
        }


        /// <summary>
        /// Add Succesful entry/exit log
        /// </summary>
        public static void AddEntryExitLog(AlertRequest request)
        {
            // Appends a successful entry or exit to the stored log and keeps only the last seven
            // days.
            try
            {
                SimpleStorage.SetContext(global::Android.App.Application.Context);
                // The default is null when nothing is stored, so a new list is created.
                var entryExitLog = SimpleStorage.EditGroup("MkMobileStorage").Get<List<EntryExitDetails>>("EntryExitLog", default);
                if (entryExitLog == null)
                {
                    entryExitLog = new List<EntryExitDetails>();
                }
                entryExitLog.Add(new EntryExitDetails()
                {
                    Status = request.EntryLockoutCode == EntryLockoutCode.Entry ? "Entry" : "Exit",
                    DateTime = DateTime.Now,
                    Major = request.Major,
                    Minor = request.Minor,
                    LockOutCode = (int)request.EntryLockoutCode,
                    Rssi = request.Rssi,
                });
                // Entries older than seven days are dropped on every write. For example, an entry
                // from eight days ago is removed the next time any entry is added.
                entryExitLog = entryExitLog.FindAll(x => x.DateTime.AddDays(7) > DateTime.Now);
                if (entryExitLog == null)
                {
                    entryExitLog = new List<EntryExitDetails>();
                }
                SimpleStorage.EditGroup("MkMobileStorage").Put<List<EntryExitDetails>>("EntryExitLog", entryExitLog);
            }
            catch (Exception ex)
            {
                Log.Debug(nameof(AddEntryExitLog), ex.Message);
            }
        }

        /// <summary>
        /// Add failed entry/exit log 
        /// </summary>
        public static void AddFailedEntryExitLog(AlertRequest request, string message = "")
        {
            // Appends a failed entry or exit, with the request's device time, offset and building,
            // for a later retry by SaveAllFailedEntryExit. It uses the same seven-day pruning as
            // AddEntryExitLog.
            try
            {
                SimpleStorage.SetContext(global::Android.App.Application.Context);
                var entryExitLog = SimpleStorage.EditGroup("MkMobileStorage").Get<List<FailedEntryExitDetails>>("FailedEntryExitLog", default);
                if (entryExitLog == null)
                {
                    entryExitLog = new List<FailedEntryExitDetails>();
                }
                var DateOfRequest = DateTime.Now;
                // DeviceTime is parsed in the fixed format yyyy-MM-dd HH:mm:ss, and the result
                // becomes the entry's date used by the seven-day filter.
                DateTime.TryParseExact(request.DeviceTime, "yyyy-MM-dd HH:mm:ss", null, DateTimeStyles.None, out DateOfRequest);
                entryExitLog.Add(new FailedEntryExitDetails()
                {
                    Status = request.EntryLockoutCode == EntryLockoutCode.Entry ? "Entry" : "Exit",
                    DateTime = DateOfRequest,
                    DeviceTime = request.DeviceTime,
                    LockOutCode = (int)request.EntryLockoutCode,
                    Major = request.Major,
                    Minor = request.Minor,
                    Offset = request.TimezoneOffset,
                    RetryCounter = 0,
                    Rssi = request.Rssi,
                    BuildingNumber = request.CardholderDetails != null ? request.CardholderDetails.BuildingNumber : string.Empty,
                    BuildingId = request.CardholderDetails != null ? request.CardholderDetails.BuildingId : 0,
                    IsFailed = true,
                    Message = message
                });
                // Seven-day pruning by the parsed date, as in AddEntryExitLog.
                entryExitLog = entryExitLog.FindAll(x => x.DateTime.AddDays(7) > DateTime.Now);
                if (entryExitLog == null)
                {
                    entryExitLog = new List<FailedEntryExitDetails>();
                }
                SimpleStorage.EditGroup("MkMobileStorage").Put<List<FailedEntryExitDetails>>("FailedEntryExitLog", entryExitLog);
            }
            catch (Exception ex)
            {
                Log.Debug(nameof(AddFailedEntryExitLog), ex.Message);
            }
        }

        /// <summary>
        /// API call to send failed geofence data and updating Failed Entry Exit list (locally)
        /// </summary>
        public static async void SaveAllFailedEntryExit()
        {
            // Sends all stored failed entries and exits to the service in one batch. The list is
            // taken out of storage first and handed back to AddFailedExitEntries when the device
            // is offline, the site is unreachable, the call fails or anything throws. Being async
            // void, it catches everything so no exception escapes to the caller.
            List<FailedEntryExitDetails> failedEntryExitList = null;
            try
            {
                SimpleStorage.SetContext(global::Android.App.Application.Context);
                // Reading and clearing under EntryExitLocker takes the whole list in one step.
                // Failures stored after this go into the fresh empty list and are not lost or sent
                // twice.
                lock (DroidBleService.EntryExitLocker)
                {
                    failedEntryExitList = SimpleStorage.EditGroup("MkMobileStorage").Get<List<FailedEntryExitDetails>>("FailedEntryExitLog", default);
                    SimpleStorage.EditGroup("MkMobileStorage").Put<List<FailedEntryExitDetails>>("FailedEntryExitLog", new List<FailedEntryExitDetails>());
                }
                // Nothing stored means nothing to send.
                if (failedEntryExitList == null || failedEntryExitList.Count == 0)
                {
                    return;
                }
                var extNumber = SimpleStorage.EditGroup("MkMobileStorage").Get<string>("ExternalNumber", string.Empty);
                var cardId = SimpleStorage.EditGroup("MkMobileStorage").Get<string>("CardID", string.Empty);
                var virtualCard = SimpleStorage.EditGroup("MkMobileStorage").Get<string>("VirtualCard", string.Empty);
                var firstName = SimpleStorage.EditGroup("MkMobileStorage").Get<string>("UserFirstName", string.Empty);
                var lastname = SimpleStorage.EditGroup("MkMobileStorage").Get<string>("UserLastName", string.Empty);
                var emailId = SimpleStorage.EditGroup("MkMobileStorage").Get<string>("EmailId", string.Empty);
                var instId = SimpleStorage.EditGroup("MkMobileStorage").Get<int>("InstId", 0);

                var allFailedRequest = new List<AlertRequest>();

                foreach (var entry in failedEntryExitList)
                {
                    // The retry count is raised before sending, so entries put back after a
                    // failure carry the higher count.
                    entry.RetryCounter = entry.RetryCounter + 1;
                    var alertRequest = new AlertRequest()
                    {
                        Major = entry.Major,
                        Minor = entry.Minor,
                        Rssi = entry.Rssi,
                        TimezoneOffset = entry.Offset,
                        EntryLockoutCode = (EntryLockoutCode)entry.LockOutCode,
                        CardholderDetails = new CardholderDetails()
                        {
                            FirstName = firstName,
                            LastName = lastname,
                            EmailId = emailId,
                            BuildingNumber = entry.BuildingNumber,
                            BuildingId = entry.BuildingId,
                            CardholderInstId = instId
                        },
                        CardDetails = new CardDetails()
                        {
                            VirtualCard = virtualCard,
                            ExternalNumber = extNumber,
                            CardID = cardId
                        },
                        DeviceTime = entry.DeviceTime
                    };
                    allFailedRequest.Add(alertRequest);
                }
                // No network: the taken entries are returned to storage and nothing is sent.
                if (!ApplicationStartup.objNetworkHelper.IsNetworkConnected())
                {
                    AddFailedExitEntries(failedEntryExitList);
                    return;
                }
                var serviceGaldarixBle = new Uri(galdarixBle_Url);
                // The reachability check is the only awaited call. The send below runs
                // synchronously.
                var IsReachable = await ApplicationStartup.objNetworkHelper.IsSiteReachable();
                if (!IsReachable)
                {
                    AddFailedExitEntries(failedEntryExitList);
                    return;
                }
                ServiceResponse<string> result = new ServiceResponse<string>();
                result = ServiceHelper.BuildingEntryExitList(global::Android.App.Application.Context, allFailedRequest);
                // A null or unsuccessful response returns every entry of the batch to storage.
                if (result == null || !result.IsSuccess)
                {
                    AddFailedExitEntries(failedEntryExitList);
                }
            }
            catch
            {
                Log.Debug("Galdarix", "Error in save failed geofence data");
                // Entries are put back only if they were already taken. If the failure happened
                // before the read, storage still holds them.
                if (failedEntryExitList != null && failedEntryExitList.Count > 0)
                {
                    AddFailedExitEntries(failedEntryExitList);
                }
            }
        }
    }
}
