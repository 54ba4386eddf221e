/*
 * Handles geofence enter and exit events delivered as intents, records the outcome in the app's
 * key-value storage, and reports each transition to a server as an alert request. Process parses
 * the event and goes on only when both the validated and registered flags are set. It then matches
 * the triggering geofence's request ID against stored building locations and leaves the building
 * number, building ID and distance in static fields. An entry marks the device inside the
 * geofence, loads beacon values for the building into DroidBleService and starts the BLE service,
 * while an exit clears those markers. Both paths set IsAlreadyEntered before calling
 * BuildingEntryExit, which reads that flag back to choose the alert codes; EMCBuildingEntryExit
 * resends the newest stored entry/exit log, and ExitReceiver runs the exit reset and report on a
 * broadcast.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Gms.Location;
using Android.Runtime;
using System.Linq;
using quabeRa.Fragments;
using quabeRa.Model;
using Android.Text;
using Galdarix.Ble.DataContracts;
using BitConverter = System.BitConverter;

namespace quabeRa.Helper
{
    /// <summary>
    /// Registered under a fixed Java class name so intents can address the service by that name;
    /// only callers holding the job-service binding permission may start it.
    /// </summary>
    [Service(Permission = "android.permission.BIND_JOB_SERVICE", Exported = true, Name = "com.galdarix.GeofenceTransitionsIntentService")]
    public class GeofenceTransitionsIntentService : IntentService
    {
        public static float[] results;
        /// <summary>
        /// Latitude and longitude of the last triggering location, overwritten on every valid
        /// transition before the registration check.
        /// </summary>
        public static double latitude;
        public static double longitude;
        public static int notificationId = 0;
        /// <summary>
        /// Distance in metres from the triggering location to the matched building's stored centre;
        /// BuildingEntryExit later sends it, rounded, as the Rssi field.
        /// </summary>
        public static float distanceFrom = 0;
        /// <summary>
        /// Shared with BuildingEntryExit and EMCBuildingEntryExit, which read it when building
        /// their requests; it is static, so it keeps the value from the last event that set it.
        /// </summary>
        private static int buildingId = 0;
        static string buildingNumber = string.Empty;
        /// <summary>
        /// IntentService already calls this on a worker thread, and Process hands the work to a
        /// further task, so this returns before the event has been handled.
        /// </summary>
        protected override void OnHandleIntent(Intent intent)
        {
            Process(intent);
        }

        void Process(Intent intent)
        {
            // Every exception thrown inside this task is caught at the end and sent to analytics,
            // so a failed event never reaches the service itself.
            Task.Factory.StartNew(() =>
            {
                try
                {
                    var location = GeofencingEvent.FromIntent(intent);
                    var transition = location.GeofenceTransition;

                    // GeofencingEvent reports -1 when the intent carries no geofence transition,
                    // so such intents are dropped before anything is read or stored.
                    if (transition == -1)
                    {
                        return;
                    }

                    var geofenceTrigger = location.TriggeringGeofences.FirstOrDefault();

                    latitude = location.TriggeringLocation.Latitude;
                    longitude = location.TriggeringLocation.Longitude;

                    // SimpleStorage needs its context set before any EditGroup call; each storage
                    // read and write below depends on this line.
                    PerpetualEngine.Storage.SimpleStorage.SetContext(Android.App.Application.Context);
                    var callStatus = PerpetualEngine.Storage.SimpleStorage.EditGroup(Constants.StorageName).Get(Constants.CommonConstants.IsValidated, false);
                    var isRegistered = PerpetualEngine.Storage.SimpleStorage.EditGroup(Constants.StorageName).Get(Constants.CommonConstants.IsRegistered, false);

                    // Both flags must be true; an unvalidated or unregistered user gets no storage
                    // change, notification or server report beyond the coordinates saved above.
                    if (!callStatus || !isRegistered)
                    {
                        return;
                    }

                    var buildingLocations = PerpetualEngine.Storage.SimpleStorage.EditGroup(Constants.StorageName).Get(Constants.CommonConstants.BuildingLocations, new System.Collections.Generic.List<BuildingLocations>());
                    
                    var enteredGeofence = PerpetualEngine.Storage.SimpleStorage.EditGroup(Constants.StorageName).Get(Constants.CommonConstants.IsAlreadyEntered, false);
                    
                    // A building matches only when its BuildingId, written as text, equals the
                    // geofence's RequestId exactly, e.g. building 17 matches request ID "17" but
                    // not "017".
                    var buildingDetails = buildingLocations.FirstOrDefault(x => x.BuildingId.ToString() == geofenceTrigger.RequestId);

                    if (buildingDetails != null)
                    {
                        buildingNumber = buildingDetails.BuildingNumber;
                        buildingId = buildingDetails.BuildingId;
                    }

                    // Because buildingId is static, a value set by an earlier event stays when no
                    // building matches, so the stored default is read only while the field is
                    // still 0.
                    if (buildingId == 0)
                    {
                        buildingId = PerpetualEngine.Storage.SimpleStorage.EditGroup(Constants.StorageName).Get(Constants.CommonConstants.DefaultBuildingId,0);
                    }

                    if (buildingDetails != null)
                    {
                        var center = new Android.Locations.Location(Constants.CommonConstants.LocationGPSProvider);
                        center.Latitude = Convert.ToDouble(buildingDetails.Latitude);
                        center.Longitude = Convert.ToDouble(buildingDetails.Longitude);
                        // Android's DistanceTo gives metres; with no matched building,
                        // distanceFrom keeps the value from the previous event.
                        distanceFrom = location.TriggeringLocation.DistanceTo(center);
                    }

                    if (transition == Geofence.GeofenceTransitionEnter)
                    {
                        DroidUtilities.LogAnalytics(Constants.CommonConstants.Geofence, "Region Entry  lat :" + location.TriggeringLocation.Latitude.ToString() + "long : " + location.TriggeringLocation.Longitude.ToString(),LogType.Info);
                        DroidUtilities.ShowLocalNotification("Region Entry  lat :" + location.TriggeringLocation.Latitude.ToString() + "long : " + location.TriggeringLocation.Longitude.ToString());
                        // InsideGeofence and BuildingId are stored here for code elsewhere that
                        // reads the user's current building.
                        PerpetualEngine.Storage.SimpleStorage.EditGroup(Constants.StorageName).Put<bool>(Constants.CommonConstants.InsideGeofence,true);
                        
                        PerpetualEngine.Storage.SimpleStorage.EditGroup(Constants.StorageName).Put<int>(Constants.CommonConstants.BuildingId, buildingId);

                        var emergencyNumber = DroidUtilities.GetEmergenyNumber();
                        // A null or blank emergency number is stored as an empty string, so
                        // readers of this key never get null from the entry path.
                        PerpetualEngine.Storage.SimpleStorage.EditGroup(Constants.StorageName).Put<string>(Constants.CommonConstants.EmergencyContactNumber,string.IsNullOrWhiteSpace(emergencyNumber) ? string.Empty : emergencyNumber);

                        var bleReaderDetailsList = PerpetualEngine.Storage.SimpleStorage.EditGroup(Constants.StorageName).Get(Constants.CommonConstants.BleReaderDetailsList, (System.Collections.Generic.List<BleReaderDetails>)null);
                        BleReaderDetails bleReaderDetails = null;
                        if (bleReaderDetailsList != null)
                        {
                            // The reader list may be missing from storage, in which case no reader
                            // is looked up and DroidBleService keeps its previous Major, Minor and
                            // RSSI values.
                            bleReaderDetails = bleReaderDetailsList.FirstOrDefault(x => x.BuildingId.ToString() == geofenceTrigger.RequestId);
                        }

                        if (bleReaderDetails != null)
                        {
                            if (bleReaderDetails.VObjectID.HasValue)
                            {
                                if (bleReaderDetails.VObjectID.HasValue)
                                {
                                    // The object ID is split into two 16-bit halves; on a
                                    // little-endian device such as a typical Android phone, bytes
                                    // 0-1 are the low half and bytes 2-3 the high half, so ID
                                    // 0x00012345 gives Minor 0x2345 and Major 0x0001.
                                    var bytes = BitConverter.GetBytes((uint)bleReaderDetails.VObjectID.Value);
                                    DroidBleService.Minor = System.BitConverter.ToUInt16(bytes, 0);
                                    DroidBleService.Major = System.BitConverter.ToUInt16(bytes, 2);
                                    DroidBleService.RssiValue = bleReaderDetails.PresenceRssi;
                                }
                            }
                        }

                        // Must be written before BuildingEntryExit starts, because that method
                        // reads this flag to pick minor 0xFFFE with the AppCrashed code instead of
                        // the exit pair.
                        PerpetualEngine.Storage.SimpleStorage.EditGroup(Constants.StorageName).Put<bool>(Constants.CommonConstants.IsAlreadyEntered,  true);

                        // Set to ten minutes after the entry; the exit branch and ExitReceiver
                        // reset it to DateTime.MinValue.
                        DroidBleService.FirstGeoFenceEntryAt = System.DateTime.Now.AddMinutes(10);
                        // The server report runs on its own task so the UI update and BLE start
                        // below do not wait for the network; its failures go to analytics.
                        Task.Run(async () => 
                        {
                            try
                            {
                                await BuildingEntryExit();
                            }
                            catch (Exception ex)
                            {
                                DroidUtilities.LogAnalytics(Constants.Event.BuildingEntryExit, ex.Message,LogType.Exception);
                            }
                        });

                        // HomeFragment.SetAlertVisibility is posted to the main looper so it runs
                        // on the UI thread rather than this background task.
                        new Android.OS.Handler(Android.OS.Looper.MainLooper).Post(new Java.Lang.Runnable(() =>
                        {
                            try
                            {
                                HomeFragment.SetAlertVisibility();
                            }
                            catch (Exception exception)
                            {
                                Log.Debug("GeofenceTransitionsIntentService: OnHandleIntent", exception.Message);
                            }
                        }));
                        
                        // When the reader list is not marked as updated, UpdateReaderListService
                        // is queued to refresh it; any exception is only written to the debug log.
                        Task.Run(() =>
                        {
                            try
                            {
                                var readerListupdated = DroidUtilities.IsReaderListUpdated(Android.App.Application.Context);

                                if (!readerListupdated)
                                {
                                    Intent intent1 = new Intent(Android.App.Application.Context, typeof(UpdateReaderListService));
                                    
                                    UpdateReaderListService.EnqueueWork(Android.App.Application.Context, intent1);
                                }
                            }
                            catch (Exception exception)
                            {
                                Log.Debug("GeofenceTransitionsIntentService: OnHandleIntent", exception.Message);
                            }
                        });
                        DroidUtilities.LogAnalytics("Geo-fence entry", "Ble Service starting on geo-fence entry", quabeRa.Model.LogType.Info);

                        // Started last, after the reader's Major, Minor and RSSI have been copied
                        // into DroidBleService above.
                        DroidUtilities.StartBLEService();
                    }
                    else if (transition == Geofence.GeofenceTransitionExit)
                    {
                        // Null-conditional access here means a missing triggering location yields
                        // empty coordinates in the message rather than an exception.
                        DroidUtilities.LogAnalytics(Constants.CommonConstants.Geofence, "Region Exit lat :" + location?.TriggeringLocation?.Latitude.ToString() + "long : " + location?.TriggeringLocation?.Longitude.ToString(), quabeRa.Model.LogType.Info);
                        DroidUtilities.ShowLocalNotification("Region Exit lat :" + location?.TriggeringLocation?.Latitude.ToString() + "long : " + location?.TriggeringLocation?.Longitude.ToString());
                        PerpetualEngine.Storage.SimpleStorage.EditGroup(Constants.StorageName).Put<bool>(Constants.CommonConstants.InsideGeofence,false);
                        
                        var isIC = PerpetualEngine.Storage.SimpleStorage.EditGroup(Constants.StorageName).Get(Constants.CommonConstants.IsIC, false);
                        var enableEMC = PerpetualEngine.Storage.SimpleStorage.EditGroup(Constants.StorageName).Get(Constants.CommonConstants.EmcEnabled, false);
                        var showInstantAlert = PerpetualEngine.Storage.SimpleStorage.EditGroup(Constants.StorageName).Get(Constants.CommonConstants.IsInstAlertEnabled, false);
                       
                        // The alert view is refreshed on exit only when emergency or instant
                        // alerts are enabled and DroidBleService is still set to keep scanning.
                        if ((enableEMC || showInstantAlert) && DroidBleService.IsContinueScanning)
                        {
                            new Android.OS.Handler(Android.OS.Looper.MainLooper).Post(new Java.Lang.Runnable(() =>
                            {
                                try
                                {
                                    HomeFragment.SetAlertVisibility();
                                }
                                catch (Exception exception)
                                {
                                    Log.Debug("GeofenceTransitionsIntentService: OnHandleIntent", exception.Message);
                                }
                            }));
                        }

                        DroidBleService.FirstGeoFenceEntryAt = System.DateTime.MinValue;
                        PerpetualEngine.Storage.SimpleStorage.SetContext(Android.App.Application.Context);
                        // Cleared before BuildingEntryExit runs so that the report it sends
                        // carries minor 0xFFFF with the OutsideBuilding code.
                        PerpetualEngine.Storage.SimpleStorage.EditGroup(Constants.StorageName).Put<bool>(Constants.CommonConstants.IsAlreadyEntered,false);

                        Task.Run(async () => 
                        {
                            try
                            {
                                await BuildingEntryExit();
                            }
                            catch (Exception ex)
                            {
                                DroidUtilities.LogAnalytics(Constants.Event.BuildingEntryExit, ex.Message, LogType.Exception);
                            }
                        });
                    }

                }
                catch (Exception ex)
                {
                    DroidUtilities.LogAnalytics(Constants.Event.GeofenceTransitionsIntentService ,ex.Message,quabeRa.Model.LogType.Exception);
                }
            });
        }
        
        /// <summary>
        /// Builds an alert request from stored user and card data plus the static building fields,
        /// logs it locally, then sends it when the network and site are reachable. Failures are
        /// written to the failed entry/exit log; exceptions are caught and only logged, so the
        /// returned task always completes without error.
        /// </summary>
        public static async Task BuildingEntryExit()
        {
            try
            {
                PerpetualEngine.Storage.SimpleStorage.SetContext(Android.App.Application.Context);

                var externalNumber = PerpetualEngine.Storage.SimpleStorage.EditGroup(Constants.StorageName).Get(Constants.CommonConstants.ExternalNumber, string.Empty);
                var virtualCardNumber = PerpetualEngine.Storage.SimpleStorage.EditGroup(Constants.StorageName).Get(Constants.CommonConstants.CardID, string.Empty);
                var virtualCard = PerpetualEngine.Storage.SimpleStorage.EditGroup(Constants.StorageName).Get(Constants.CommonConstants.VirtualCard, string.Empty);
                var firstName = PerpetualEngine.Storage.SimpleStorage.EditGroup(Constants.StorageName).Get(Constants.CommonConstants.UserFirstName, string.Empty);
                var lastName = PerpetualEngine.Storage.SimpleStorage.EditGroup(Constants.StorageName).Get(Constants.CommonConstants.UserLastName, string.Empty);
                var email = PerpetualEngine.Storage.SimpleStorage.EditGroup(Constants.StorageName).Get(Constants.CommonConstants.EmailId, string.Empty);
                var institutionId = PerpetualEngine.Storage.SimpleStorage.EditGroup(Constants.StorageName).Get(Constants.CommonConstants.InstId, 0);

                // The local UTC offset in minutes with its sign flipped, e.g. UTC+05:30 gives 330
                // and is sent as -330, while UTC-05:00 gives 300.
                var timezoneOffset = (int)TimeZoneInfo.Local.GetUtcOffset(DateTime.UtcNow).TotalMinutes * -1;

                var callingEntryExit = PerpetualEngine.Storage.SimpleStorage.EditGroup(Constants.StorageName).Get(Constants.CommonConstants.IsAlreadyEntered, false);

                Galdarix.Ble.DataContracts.EntryLockoutCode lockoutCode = Galdarix.Ble.DataContracts.EntryLockoutCode.NotConnectedToDevice;

                // Major is always 32767 here; minor is chosen below from the entered flag, and
                // rssi receives the rounded distance.
                int major = 32767, minor = 0, rssi;
                // The flag was written by the caller just before this runs: false gives 0xFFFF
                // with OutsideBuilding, true gives 0xFFFE with AppCrashed.
                if (!callingEntryExit)
                {
                    minor = 0xFFFF;
                    lockoutCode = EntryLockoutCode.OutsideBuilding;
                }
                else
                {
                    minor = 0xFFFE;
                    lockoutCode = EntryLockoutCode.AppCrashed;
                }

                // Convert.ToInt32 rounds to the nearest whole number with ties going to the even
                // value, e.g. 42.7 m gives 43 and 12.5 m gives 12.
                rssi = Convert.ToInt32(distanceFrom);

                var request = new Galdarix.Ble.DataContracts.AlertRequest
                {
                    Major = (ushort)major,
                    Minor = (ushort)minor,
                    Rssi = rssi,
                    TimezoneOffset = timezoneOffset,
                    EntryLockoutCode = lockoutCode,
                    CardholderDetails = new CardholderDetails
                    {
                        FirstName = firstName,
                        LastName = lastName,
                        EmailId = email,
                        BuildingNumber = buildingNumber,
                        BuildingId = buildingId,
                        CardholderInstId = institutionId
                    },
                    CardDetails = new CardDetails
                    {
                        VirtualCard = virtualCard,
                        ExternalNumber = externalNumber,
                        CardID = virtualCardNumber
                    },
                    DeviceTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")
                };

                var deviceInfo = DroidUtilities.GetDeviceInfo();

                if (deviceInfo != null)
                {
                    request.AppVersion = deviceInfo.AppVersion;
                    request.OSVersion = deviceInfo.BuildId;
                    request.PhoneModel = deviceInfo.Model;
                }

                // The attempt is logged before the network checks, so it is recorded even when the
                // request is never sent.
                DroidUtilities.AddEntryExitLog(request);

                if (!ApplicationStartup.objNetworkHelper.IsNetworkConnected())
                {
                    // Both no connection and an unreachable site are recorded with the same
                    // network-not-available message.
                    DroidUtilities.AddFailedEntryExitLog(request, Constants.Message.NetworkNotAvailable);
                    return;
                }

                if (!await ApplicationStartup.objNetworkHelper.IsSiteReachable())
                {
                    DroidUtilities.AddFailedEntryExitLog(request, Constants.Message.NetworkNotAvailable);
                    return;
                }

                ServiceResponse<SendAlertResponse> response = new ServiceResponse<SendAlertResponse>();

                // The service call is synchronous and runs on its own task; exceptions raised
                // inside it are written to the debug log and not rethrown.
                await Task.Factory.StartNew(() =>
                {
                    try
                    {
                        response = ServiceHelper.BuildingEntryExit(Android.App.Application.Context, request);

                        if (response == null || !response.IsSuccess)
                        {
                            // A null response and an unsuccessful one are both stored as failed
                            // entries, with a fixed message for null and the server's message
                            // otherwise.
                            DroidUtilities.AddFailedEntryExitLog(request, response == null ? Constants.Message.ResponseIsNull : response.Message);
                        }
                    }
                    catch (Exception ex1)
                    {
                        Log.Debug(Constants.Event.SaveEntryExit, ex1.Message);
                    }
                });
            }
            catch (Exception ex)
            {
                Log.Debug("galdarix", ex.Message);
            }
        }

        /// <summary>
        /// Resends the newest stored entry/exit log with current user, card and building details.
        /// Unlike BuildingEntryExit it returns silently when offline and writes no failure log,
        /// only an analytics entry.
        /// </summary>
        public static async Task EMCBuildingEntryExit()
        {
            try
            {
                if (!ApplicationStartup.objNetworkHelper.IsNetworkConnected())
                {
                    return;
                }

                if (!await ApplicationStartup.objNetworkHelper.IsSiteReachable())
                {
                    return;
                }

                ServiceResponse<SendAlertResponse> response = new ServiceResponse<SendAlertResponse>();

                PerpetualEngine.Storage.SimpleStorage.SetContext(Android.App.Application.Context);

                var externalNumber = PerpetualEngine.Storage.SimpleStorage.EditGroup(Constants.StorageName).Get(Constants.CommonConstants.ExternalNumber, string.Empty);
                var virtualCardNumber = PerpetualEngine.Storage.SimpleStorage.EditGroup(Constants.StorageName).Get(Constants.CommonConstants.CardID, string.Empty);
                var virtualCard = PerpetualEngine.Storage.SimpleStorage.EditGroup(Constants.StorageName).Get(Constants.CommonConstants.VirtualCard, string.Empty);
                var firstName = PerpetualEngine.Storage.SimpleStorage.EditGroup(Constants.StorageName).Get(Constants.CommonConstants.UserFirstName, string.Empty);
                var lastName = PerpetualEngine.Storage.SimpleStorage.EditGroup(Constants.StorageName).Get(Constants.CommonConstants.UserLastName, string.Empty);
                var email = PerpetualEngine.Storage.SimpleStorage.EditGroup(Constants.StorageName).Get(Constants.CommonConstants.EmailId, string.Empty);
                var institutionId = PerpetualEngine.Storage.SimpleStorage.EditGroup(Constants.StorageName).Get(Constants.CommonConstants.InstId, 0);

                var timezoneOffset = (int)TimeZoneInfo.Local.GetUtcOffset(DateTime.UtcNow).TotalMinutes * -1;

                Galdarix.Ble.DataContracts.EntryLockoutCode lockoutCode = Galdarix.Ble.DataContracts.EntryLockoutCode.NotConnectedToDevice;

                // When the log key is absent, an empty list is returned and the method stops just
                // below without sending anything.
                var logs = PerpetualEngine.Storage.SimpleStorage.EditGroup(Constants.StorageName).Get(Constants.CommonConstants.EntryExitLog, new System.Collections.Generic.List<EntryExitDetails>());

                if (logs == null || logs.Count() == 0)
                {
                    return;
                }

                // Entries are ordered by their DateTime, newest first, so only the latest entry is
                // resent.
                var log = logs.OrderByDescending(x => x.DateTime).FirstOrDefault();

                if (log == null)
                {
                    return;
                }

                var request = new Galdarix.Ble.DataContracts.AlertRequest
                {
                    Major = log.Major,
                    Minor = log.Minor,
                    Rssi = log.Rssi,
                    TimezoneOffset = timezoneOffset,
                    EntryLockoutCode = (EntryLockoutCode)(log.LockOutCode == 0 ? (int)lockoutCode : log.LockOutCode),
                    CardholderDetails = new CardholderDetails
                    {
                        FirstName = firstName,
                        LastName = lastName,
                        EmailId = email,
                        BuildingNumber = buildingNumber,
                        BuildingId = buildingId,
                        CardholderInstId = institutionId
                    },
                    CardDetails = new CardDetails
                    {
                        VirtualCard = virtualCard,
                        ExternalNumber = externalNumber,
                        CardID = virtualCardNumber
                    },
                    DeviceTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")
                };

                request.DeviceTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                var deviceInfo = DroidUtilities.GetDeviceInfo();

                if (deviceInfo != null)
                {
                    request.AppVersion = deviceInfo.AppVersion;
                    request.OSVersion = deviceInfo.BuildId;
                    request.PhoneModel = deviceInfo.Model;
                }

                await Task.Factory.StartNew(() =>
                {
                    // Unlike BuildingEntryExit, exceptions thrown here are not caught inside the
                    // task; they are caught by the outer handler after the await and written to
                    // the debug log.
                    response = ServiceHelper.BuildingEntryExit(Android.App.Application.Context, request);
                    if (response == null || !response.IsSuccess)
                    {
                        DroidUtilities.LogAnalytics("EMCBuidlingEntryExit", response == null ? Constants.Message.ResponseIsNull : response.Message, LogType.Info);
                    }
                });
            }
            catch (Exception ex)
            {
                Log.Debug("EMCBuildingEntryExit", ex.Message);
            }
        }
    }

    [BroadcastReceiver]
    public class ExitReceiver : BroadcastReceiver
    {
        /// <summary>
        /// Performs the same reset as a geofence exit: clears the first-entry time and the entered
        /// flag, then reports the exit.
        /// </summary>
        public override void OnReceive(Context context, Intent intent)
        {
            DroidBleService.FirstGeoFenceEntryAt = System.DateTime.MinValue;
            PerpetualEngine.Storage.SimpleStorage.SetContext(Application.Context);
            // Written before the report so BuildingEntryExit sends minor 0xFFFF with the
            // OutsideBuilding code.
            PerpetualEngine.Storage.SimpleStorage.EditGroup(Constants.StorageName).Put<bool>(Constants.CommonConstants.IsAlreadyEntered, false);
            // The returned task is not awaited, so the success notification below is shown without
            // waiting for the request to finish or succeed.
            GeofenceTransitionsIntentService.BuildingEntryExit();
            DroidUtilities.ShowLocalNotification(Constants.Message.ExitSuccess);
        }
    }
}
