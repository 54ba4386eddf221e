/*
 * Runs a background Android service that scans for BLE readers and beacons in short windows and
 * acts on what it finds. Two one-shot timers work in turn. ScanTimerTick decides whether scanning
 * should go on, given the Bluetooth state, low-power mode, screen state and recent movement, and
 * then restarts a scan window. DoorTimerTick picks one recently discovered device and passes it to
 * DoorFunction. DoorFunction filters that device against the whitelist, recalculates the reader's
 * RSSI thresholds and sorts the reading into a zone. Depending on the zone it connects to write
 * credentials or presence, shows a gate notification, or adds the reader to a carousel buffer that
 * SendReaderData broadcasts to the UI and the widget. Nearly all state sits in static fields
 * shared by timer callbacks, sensor events and thread-pool tasks, so the locks guard only the
 * timers, the carousel buffer, the EMC timer and the movement flag.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using Android.App;
using Android.Bluetooth;
using Android.Content;
using Android.Hardware;
using Android.OS;
using AndroidX.Core.App;
using Android.Runtime;
using Android.Util;
using alraVo.Common;
using quabeRa.BleHelper;
using quabeRa.Base;
using quabeRa.Fragments;
using Android.Content.PM;
using Android.Telephony;
using Galdarix.Ble.DataContracts;
using Newtonsoft.Json;
using System.Timers;
using Android.Media;
using System.Net;
using quabeRa.Activities;
using Android.Net;
using Android.Graphics;
using quabeRa.Model;
using PerpetualEngine.Storage;
using Java.Util;
using Timer = System.Threading.Timer;
using ReaderType = Galdarix.Ble.DataContracts.ReaderType;
using Xamarin.Essentials;
using System.Threading;
using EmergencyReportApproval = quabeRa.Activities.EmergencyReportApproval;
using EncryptionGuid = quabeRa.Model.EncryptionGuid;


namespace quabeRa.Helper
{
    /// <summary>
    /// Runs as a location-type foreground service that is not exported, and also listens to
    /// sensors. Most members are static so that the static timer callbacks and the static helpers
    /// can reach them. The constructor stores the instance in currentInstance, and RegisterSensor
    /// uses that instance as the sensor listener.
    /// </summary>
    [Service(ForegroundServiceType = ForegroundService.TypeLocation, Exported = false, Name = "com.galdarix.BleService")]
    public class DroidBleService : Service, ISensorEventListener
    {
        /// <summary>
        /// True while either the home screen or the emergency screen is in front. It decides
        /// whether carousel data is broadcast to the UI, and it keeps low-power and stillness
        /// checks from stopping the scan.
        /// </summary>
        public static bool IsContinueScanning { get { return ApplicationStartup.IsHomeScreenInFront || ApplicationStartup.IsEmergnecyScreenInFront; } }
        public static bool debug { get; set; }
        public static bool isVkkGiven { get; set; }
        public static bool StartLookingForVKK { get; set; }
        /// <summary>
        /// Despite the name, this returns ApplicationState.IsAppInForground, so it tracks whether
        /// the app is in the foreground rather than whether the display is on.
        /// </summary>
        public static bool IsScreenOn { get { return ApplicationState.IsAppInForground; } }
        public static string UserVirtualCard { get; set; } = string.Empty;
        /// <summary>
        /// Holds DateTime.MinValue until set.
        /// </summary>
        public static DateTime RefreshReaderListRequestAt { get; set; } = DateTime.MinValue;
        /// <summary>
        /// Whitelist of known readers that DoorFunction matches by ReaderId. DoorFunction stops
        /// both timers when it is null. ResetElevatorFlag and VerifyPresence walk the whole list.
        /// </summary>
        public static ConcurrentBag<BleReaderDetails> CustomReaderWhiteList { get; set; }
        public static BluetoothStatusReceiver BluetoothReceiver { get; set; }
        public static Timer ScanTimer { get; set; }
        public static Timer DoorProcessTimer { get; set; }
        public static bool IsDeviceInMovement { get; set; }
        /// <summary>
        /// RSSI of the most recent reading that started a connection. WriteCredentials,
        /// WritePresence and SendAlert write it, and AddReaderInPresenceList copies it into each
        /// new BeaconDetails entry.
        /// </summary>
        public static int ActionRssi { get; set; } = 0;
        public static List<BeaconDetail> beaconRecords { get; set; }
        public static List<string> GarageBeaconUUID { get; set; }
        public static DateTime LastSmartElevatorReadTime { get; set; }
        public static BuildVersionCodes BuildNumber { get { return Build.VERSION.SdkInt; } }
        public static BleReaderDetails LastFoundReader { get; set; }
        /// <summary>
        /// Notification id passed to StartForeground, so the ongoing service notification can be
        /// replaced or removed by this id.
        /// </summary>
        private const int SERVICE_RUNNING_NOTIFICATION_ID = 10000;
        private const string SERVICE_STARTED_KEY = "has_service_been_started";
        private const string BROADCAST_MESSAGE_KEY = "broadcast_message";
        private const string NOTIFICATION_BROADCAST_ACTION = "ServicesDemo3.Notification.Action";
        /// <summary>
        /// Intent action used for the carousel broadcast that SendReaderData sends while a scanning
        /// screen is in front.
        /// </summary>
        public static string ServiceDataBroadcast { get; set; } = "com.galdarix.serviceDataBroadcast";
        /// <summary>
        /// Intent action used by processiBeacons to broadcast serialized beacon details for strong
        /// readings.
        /// </summary>
        public static string iBeaconDataBroadcast { get; set; } = "com.galdarix.iBeaconDataBroadcast";

        private bool isStarted;
        private bool isForgroundService;
        /// <summary>
        /// Set in DoorFunction from DroidUtilities.GarageReader for readers not in app-to-open
        /// mode. ResetRssiAsPerSettings reads it to decide whether the preference factor is forced
        /// to zero.
        /// </summary>
        private static bool garageReaderflag;
        private static Intent DroidBleServiceIntent;
        private static Intent DroidiBeaconDataBroadcasterIntent;
        private static Intent AppWidgetServiceIntent;
        private static AndroidX.Core.App.NotificationCompat.Action elevatorPreferenceAction;
        /// <summary>
        /// Log entries loaded from SimpleStorage in initializeService with a capacity of 500, and
        /// written back to storage in OnDestroy.
        /// </summary>
        public static FixedSizedQueue<LogInfo> logQueue { get; set; }
        /// <summary>
        /// Pending building entry and exit records. CheckBuildingEntryExitApi calls the API only
        /// when this holds at least one entry.
        /// </summary>
        public static Dictionary<string, bool> buildEntryExit { get; set; }
        /// <summary>
        /// Counts consecutive door ticks on which no scan was running. When it goes past 4 (the
        /// fifth such tick, about 1.25 s at the 250 ms interval), DoorTimerTick forces the scan
        /// timer to restart.
        /// </summary>
        private static int notScanStartedCouner = 0;
        public static bool IsGeofenceCreated { get; set; } = false;
        /// <summary>
        /// Divisor that turns scanTime from milliseconds into seconds in OnSensorChanged. For
        /// example, 8000 / 1000 gives 8.
        /// </summary>
        private const int TimeFrame = 1000;
        public static Timer EMCPresenceTimer { get; set; }
        /// <summary>
        /// Whether the EMC presence writer is running. EMCPresenceTick re-arms its one-shot timer
        /// only while this is true, so StopEMCPresenceWriter ends the cycle after the current tick.
        /// </summary>
        private static bool isEMCPresenceWriterStarted = false;
        /// <summary>
        /// Set at the start of EMCPresenceTick and cleared in its finally block. While it is true,
        /// AddReaderInPresenceList and AddBeaconInPresenceList return without changing
        /// EMCBeaconDetails.
        /// </summary>
        public static bool IsReadingEMCBeaconDetails { get; set; } = false;
        public static bool IsScreenBright { get; set; }
        public static int PersonalAlertPresenceWriteTimeInMinut { get; set; } = 30;
        public static ElevatorDetails SelectedDestinationFloor { get; set; }
        public static ElevatorDetails SelectedDestinationCITypeFloor { get; set; }
        public static CurrentFloorDetails SelectedCurrentFloor { get; set; }
        /// <summary>
        /// Recently seen readers and beacons used for EMC presence. AddReaderInPresenceList
        /// replaces it with a new collection holding the 10 newest entries by DateTime.
        /// </summary>
        public static BlockingCollection<BeaconDetails> EMCBeaconDetails { get; set; }
        public static bool IslowPowerModeEnabled { get; set; }
        /// <summary>
        /// Set on each scan tick from CheckEmergencyInitiated. Together with IsScreenOn, it decides
        /// whether beacons are processed and whether readers are added to the EMC presence list.
        /// </summary>
        private static bool isEMCInitiated { get; set; }
        public static bool IsBTdisabledEnabled { get; set; }
        public static bool IsUserNotifiedToBTRestart { get; set; }
        public static bool IsUserNotified { get; set; }
        public static List<BeaconDescription> AuthorizedBeacons { get; set; }
        public static List<ElevatorDetails> ElevatorDetails { get; set; }
        public static List<EncryptionGuid> EncryptionGuidList { get; set; }
        public static List<CardDetail> CardDetailsDataList { get; set; }
        public static FirstSmartElevatorData FirstSmartElevatorDataDetails { get; set; }
        public static LastFloorDiscovered LastFloorDiscovered { get; set; }
        public static List<BeaconDetails> LastFoundBeacon { get; set; }
        public static BeaconDetails LastBeaconDiscovered { get; set; }
        public static bool IsNeedHelpInitiated { get; set; } = false;
        public static DateTime? NeedHelpInitiationTime = null;
        public static List<DefaultFloorNotifications> DefaultFloorNotifications { get; set; }
        public static List<DefaultFloorNotifications> DefaultDownFloorNotifications { get; set; }
        private static ScreenStatusReceiver ScreenStateReceiver;
        /// <summary>
        /// Length of each scan window in milliseconds. initializeService raises it to 8000 on SDK
        /// levels above 23. ScanTimerTick uses it both as the scan timer due time and to work out
        /// how much of a running window is left.
        /// </summary>
        public static int scanTime = 1000;
        public static int sleepTime = 100;
        /// <summary>
        /// The stillness check in ScanTimerTick stops scanning only when this time is already in
        /// the past. DoorFunction resets it to MinValue whenever a whitelisted reader is read, so a
        /// future value keeps scanning alive through stillness until the next reader is seen.
        /// </summary>
        public static DateTime FirstGeoFenceEntryAt { get; set; } = DateTime.MinValue;
        public static DateTime LastScanStopTime { get; set; } = DateTime.MinValue;
        /// <summary>
        /// Milliseconds between door ticks. It is the due time and the period used when
        /// DoorTimerTick re-arms itself.
        /// </summary>
        public static int DoorProcessInterval { get; set; } = 250;
        public static List<BuildingFloor> DefaultFloors { get; set; }
        public static List<InstitutionSubscription> ReaderInstModeSubscription { get; set; }
        /// <summary>
        /// Adapter taken from DroidBluetoothManager in initializeService. A null or disabled
        /// adapter makes ScanTimerTick stop the scanner and makes OnSensorChanged ignore events.
        /// </summary>
        public static BluetoothAdapter _bluetoothAdapter;
        /// <summary>
        /// Lower bound applied to the preference factor on SDK levels below 21. For example, a
        /// factor of -10 becomes -8, while -6 is left as it is.
        /// </summary>
        public static short androidKitkatMaxFactor { get; set; } = -8;
        /// <summary>
        /// Time of the last step, proximity or shake event. ScanTimerTick stops scanning once this
        /// is more than 120 s old, unless another condition keeps scanning alive.
        /// </summary>
        public static DateTime lastStepDetectedAt = DateTime.Now;
        public static DateTime ScreenBrightTime { get; set; } = DateTime.MinValue;
        /// <summary>
        /// Set on each step or proximity event that is allowed to start scanning. In low-power
        /// mode, scanning is allowed to run for 15 s after this time.
        /// </summary>
        public static DateTime LowPowerModeStartScanTime { get; set; } = DateTime.MinValue;
        public static object EntryExitLocker = new object();
        /// <summary>
        /// Compared against a 5-minute window in RetryAllFailedGeofence.
        /// </summary>
        public static DateTime LastEntryExitRetryTime = DateTime.MinValue;
        /// <summary>
        /// Defaults to true. On SDK 29 and above, InitializeListeners replaces it with the runtime
        /// permission check. It gates both the step detector registration and the stillness stop.
        /// </summary>
        public static bool HasActivityRecognitionPermission { get; set; } = true;

        /// <summary>
        /// Buffer of reader snapshots that UpdateCarouselList adds to and SendReaderData serializes
        /// and empties. All access goes through carousalLocker.
        /// </summary>
        private static CarouselData carouselData = new CarouselData { CarouselList = new List<BleReaderDetails>()};
        /// <summary>
        /// Earliest time at which SendReaderData may broadcast again. It starts one second in the
        /// past so that the first call is not held back.
        /// </summary>
        private static DateTime _carouselUpdateTime = DateTime.Now.AddSeconds(-1);
        private static object emcLocker = new object();
        private static object carousalLocker = new object();
        /// <summary>
        /// Serializes every change to ScanTimer, so SetScanTimer and OnDestroy never touch a timer
        /// while the other is replacing or disposing it.
        /// </summary>
        private static Object scanTimerLock = new Object();
        private static Object doorTimerLock = new Object();
        /// <summary>
        /// Set in the finally block of every ScanTimerTick. OnSensorChanged uses it to tell when
        /// the scan loop has stopped ticking.
        /// </summary>
        private static DateTime lastScanTimerInvoked = DateTime.MinValue;
        public static bool isDeviceS7 = false;
        public static bool isDeviceS8 = false;
        /// <summary>
        /// Added to the advertised TxPower to get the calibrated RSSI base in
        /// ResetRssiAsPerSettings. The pocket factor applies only while this is -3 or higher.
        /// </summary>
        public static short DeviceCalibration { get; set; } = 0;
        private static bool isVkkReader = false;
        public static DateTime ReaderTileClickedTime { get; set; } = DateTime.MinValue;
        public static int ScanPresenceCounter { get; set; } = 0;
        /// <summary>
        /// Added to the preference factor while IsPhoneOffhook is true, which lowers every
        /// threshold by 5 dBm during a call.
        /// </summary>
        public static short androidCallFactor { get; set; } = -5;
        public static bool IsScanForBeacons { get; set; } = false;
        private static SensorManager _sensorMgr = null;
        private static readonly Sensor _mAccelerometer = null;
        private static Sensor _proximity = null;
        private static Sensor _stepDetector = null;
        /// <summary>
        /// When it is non-empty, DoorFunction accepts only scan records whose ServiceUUID appears
        /// in this list, compared without regard to case. The one exception is beacons carrying the
        /// fixed proximity UUID constant.
        /// </summary>
        public static List<string> ServiceUUIDs = new List<string>();
        private static bool IsAppWidgetEnabled = false;
        /// <summary>
        /// Set from light sensor readings in OnSensorChanged. While true, ResetRssiAsPerSettings
        /// adds pocketFactor, unless the phone is off hook.
        /// </summary>
        private static bool isInPocket = false;
        private static readonly short pocketFactor = -3;
        public static bool IsPhoneOffhook { get; set; } = false;
        public static bool IsBeaconPresent { get; set; } = false;
        /// <summary>
        /// Time of the last accepted beacon. processEddyStone clears IsBeaconPresent once 2 s pass
        /// without a new acceptance.
        /// </summary>
        private static DateTime AlertTime = DateTime.MinValue;
        /// <summary>
        /// RssiValue, Major and Minor hold the identity of the last reported beacon or reader.
        /// Major and Minor are the high and low 16 bits of the reader's VObjectID.
        /// </summary>
        public static int RssiValue { get; set; } = 0;
        public static ushort Major { get; set; } = 0;
        public static ushort Minor { get; set; } = 0;
        /// <summary>
        /// When true, DoorFunction overwrites the reader's Description with the diagnostic RSSI
        /// text, and the carousel then shows that text.
        /// </summary>
        public static bool showLogs = false;

        /// <summary>
        /// The last constructed service. RegisterSensor passes it as the sensor listener, and
        /// OnDestroy sets it back to null.
        /// </summary>
        private static DroidBleService currentInstance;

        public static int GarageBeaconRssi { get; set; } = 0;

        private static object sensorLocker = new Object();
        /// <summary>
        /// The fields from hasUpdated through last_z are per-instance state for shake detection.
        /// hasUpdated marks that a first accelerometer sample has been stored as the baseline.
        /// </summary>
        private bool hasUpdated;
        private DateTime lastUpdate;
        private float last_x;
        private float last_y;
        private float last_z;
        /// <summary>
        /// Minimum number of milliseconds between two accelerometer samples before they are
        /// compared for a shake.
        /// </summary>
        private const int ShakeDetectionTimeLapse = 100;
        /// <summary>
        /// Shake score that must be exceeded. The score is the absolute change in x+y+z divided by
        /// the elapsed milliseconds and multiplied by 10000.
        /// </summary>
        private const double ShakeThreshold = 200;
        /// <summary>
        /// Updated whenever a whitelisted reader or an accepted beacon is read. ResetElevatorFlag
        /// clears the elevator state after 30 s without such a read.
        /// </summary>
        public static DateTime LastReadTime = DateTime.MinValue;

        public DroidBleService() : base()
        {
            // Stores the instance before any static helper needs it as the sensor listener.
            currentInstance = this;
        }

        public static void InitializeScanTimer()
        {
            lock (scanTimerLock)
            {
                // One-shot timer. With an Infinite period, every tick has to re-arm itself through
                // SetScanTimer, so a tick that returns without re-arming leaves scanning stopped.
                ScanTimer = new Timer(ScanTimerTick, null, Constants.DefaultScanInterval, Timeout.Infinite);
            }
        }
        /// <summary>
        /// Maps an EMC response code to the activity to open. Any code not listed falls through to
        /// NotificationActivity.
        /// </summary>
        private Intent SetResultIntent(int badge,string videoURL, string data)
        {
            Intent intent;
            
            switch (badge)
            {
                //Active Shooter in Home Screen
                case (int)EMCReponseCode.ActiveShooterFound:
                    intent = new Intent(this, typeof(ActiveShooterActivity));
                    break;
                //Normal push notification
                case (int)EMCReponseCode.EmergencyFound:
                    intent = new Intent(this, typeof(MainActivity));
                    break;
                //Emergency report received
                case (int)EMCReponseCode.EmergencyReportReceived:
                    intent = new Intent(this, typeof(EmergencyReportApproval));
                    break;
                //Emergency report rejected
                case (int)EMCReponseCode.EmergencyReportRejected:
                    intent = new Intent(this, typeof(EmergencyRejected));
                    break;
                //transfer to saftey status
                case (int)EMCReponseCode.UserResponseNeeded:
                    intent = new Intent(this, typeof(ActiveShooterActivity));
                    // ClearTop reuses an existing ActiveShooterActivity. The "1" extra tells that
                    // activity to move to the safety status view.
                    intent.SetFlags(ActivityFlags.ClearTop);
                    intent.PutExtra("IsTransferToSafetyStatus", "1");
                    break;
                //Incident URL
                case (int)EMCReponseCode.IncidentURL:
                    intent = new Intent(this, typeof(VideoActivity));
                    // The incident URL travels in the intent so that VideoActivity can load it.
                    intent.PutExtra("IncidentUrl", videoURL);
                    break;
                default:
                    intent = new Intent(this, typeof(NotificationActivity));
                    break;
            }
            return intent;
        }

        public static void InitializeDoorTimer()
        {
            lock (doorTimerLock)
            {
                // First door tick 200 ms after the timer is created. After that, DoorTimerTick
                // decides the rhythm.
                DoorProcessTimer = new Timer(DoorTimerTick, null, 200, Timeout.Infinite);
            }
        }
        /// <summary>
        /// Changes the scan timer's due time and period under its lock. If the timer is null, which
        /// is the case after OnDestroy or before initialization, the call only logs, so callers
        /// never need to check first.
        /// </summary>
        public static void SetScanTimer(int dueTime, int period)
        {
            lock (scanTimerLock)
            {
                if (ScanTimer == null)
                {
                    DroidUtilities.LogAnalytics(DroidLogMethod.SETSCANTIMER,  DroidLogMessages.SCNTIMERNULL, LogType.Info);
                    return;
                }
                ScanTimer?.Change(dueTime, period);
            }
            // A due time of -1 is Timeout.Infinite, so only calls that disable the timer are
            // logged.
            if (dueTime == -1)
            {
                DroidUtilities.LogAnalytics(DroidLogMethod.SETSCANTIMER,  string.Format(DroidLogMessages.SCNTIMERSETTIME, dueTime, period), LogType.Info);
            }
        }
        /// <summary>
        /// Does for the door timer what SetScanTimer does for the scan timer, and is likewise a
        /// logged no-op when the timer is null.
        /// </summary>
        public static void SetDoorTimer(int dueTime, int period)
        {
            lock (doorTimerLock)
            {
                if (DoorProcessTimer == null)
                {
                    DroidUtilities.LogAnalytics(DroidLogMethod.SETDOORTIMER,  DroidLogMessages.DOORTIMERNULL, LogType.Info);
                    return;
                }
                DoorProcessTimer?.Change(dueTime, period);
            }
            if (dueTime == -1)
            {
                DroidUtilities.LogAnalytics(DroidLogMethod.SETDOORTIMER,  string.Format(DroidLogMessages.DOORTIMERSETTIME, dueTime, period), LogType.Info);
            }
        }

        /// <summary>
        /// Marks the service as started. It promotes itself to the foreground only when
        /// DroidUtilities.IsForgroundEnabled reports false. Exceptions are logged and not rethrown,
        /// so creation always finishes.
        /// </summary>
        public override void OnCreate()
        {
            try
            {
                base.OnCreate();
                isStarted = true;
                if(!DroidUtilities.IsForgroundEnabled(global::Android.App.Application.Context))
                {
                    registerForeGroundService();
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(DroidLogMethod.ONCREATE,  string.Format(DroidLogMessages.ERRINCREATEBLESVC, ex.Message), LogType.Exception);
            }
        }

        /// <summary>
        /// Does the heavy setup on the thread pool, so OnStartCommand returns at once. The order
        /// inside the task matters: reader, elevator and PKOC data are loaded and the listeners are
        /// registered before the timers are created, so the first ticks see populated data.
        /// Geofence setup and the phone-call listener run on the calling thread.
        /// </summary>
        private void initializeService()
        {
            Task.Run(() =>
            {
                try
                {
                    SimpleStorage.SetContext(Android.App.Application.Context);
                    // Reads the persisted log queue and falls back to an empty queue of capacity
                    // 500. OnDestroy saves it back under the same key.
                    logQueue = SimpleStorage.EditGroup("MkMobileStorage").Get<FixedSizedQueue<LogInfo>>("Log", new FixedSizedQueue<LogInfo>(500));
                    IsScreenBright = true;
                    ScreenBrightTime = DateTime.Now;
                    beaconRecords = new List<BeaconDetail>();
                    DroidBleServiceIntent = new Intent(ServiceDataBroadcast);
                    DroidUtilities.LogAnalytics("initializeService",  $"after DroidBleServiceIntent", LogType.Info);
                    DroidiBeaconDataBroadcasterIntent = new Intent(iBeaconDataBroadcast);
                    AppWidgetServiceIntent = new Intent("android.appwidget.action.APPWIDGET_UPDATE");
                    SimpleStorage.SetContext(Android.App.Application.Context);
                    // Clears the stored exited flag, because the service is running again.
                    SimpleStorage.EditGroup("MkMobileStorage").Put("IsExitedApp", false);
                    DroidUtilities.LogAnalytics("initializeService",  $"after AppWidgetServiceIntent", LogType.Info);
                    DroidUtilities.InitializeBleServiceData(Android.App.Application.Context);
                    DroidUtilities.LogAnalytics("initializeService",  $"after InitializeBleServiceData", LogType.Info);
                    DroidUtilities.InitializeElevatorDataDetials(global::Android.App.Application.Context);
                    DroidUtilities.LogAnalytics("initializeService",  $"after InitializeElevatorDataDetials", LogType.Info);
                    DroidUtilities.InitializePKOCData(Android.App.Application.Context);
                    DroidUtilities.LogAnalytics("initializeService",  $"after InitializePKOCData", LogType.Info);
                    IslowPowerModeEnabled = DroidUtilities.IsLowPowerModeEnabled(Android.App.Application.Context);
                    _bluetoothAdapter = DroidBluetoothManager.Instance.BluetoothAdapter;
                    DroidUtilities.LogAnalytics("initializeService",  $"after _bluetoothAdapter", LogType.Info);
                    // The adapter name is read only below SDK 31 and only when the adapter exists
                    // and is enabled. It sets the device flags that enable accelerometer shake
                    // detection in OnSensorChanged.
                    if (_bluetoothAdapter != null && _bluetoothAdapter.IsEnabled && (int)Build.VERSION.SdkInt < 31)
                    {
                        DroidUtilities.LogAnalytics("initializeService",  $"inside _bluetoothAdapter", LogType.Info);
                        if (_bluetoothAdapter.Name.Contains("S7"))
                        {
                            isDeviceS7 = true;
                        }
                        else if(_bluetoothAdapter.Name.Contains("S8"))
                        {
                            isDeviceS8 = true;
                        }
                    }
                    // Registers the receivers and sensors before the timers start, so that sensor
                    // events can already re-arm scanning.
                    InitializeListeners();
                    DroidUtilities.LogAnalytics("initializeService",  $"after InitializeListeners", LogType.Info);
                    // On SDK levels above 23, scan windows last 8 s and a just-opened door is left
                    // alone for 7 s.
                    if ((int)BuildNumber > 23)
                    {
                        scanTime = 8000;
                        Constants.DoorWaitTime = 7;
                    }
                    // Resets the scan flag so the first ScanTimerTick does not work out a
                    // remaining window from a stale start time.
                    DroidBleManager.IsScanStarted = false;
                    // First scan tick after Constants.DefaultScanInterval and first door tick
                    // after 200 ms, both one-shot.
                    ScanTimer = new Timer(ScanTimerTick, null, Constants.DefaultScanInterval, Timeout.Infinite);
                    DoorProcessTimer = new Timer(DoorTimerTick, null, 200, Timeout.Infinite);
                    // Restores the notification flags persisted by earlier runs.
                    IsBTdisabledEnabled = SimpleStorage.EditGroup("MkMobileStorage").Get<bool>("IsBTDisabled", false);
                    IsUserNotified = SimpleStorage.EditGroup("MkMobileStorage").Get<bool>("BLEScanFailure", false);
                    IsUserNotifiedToBTRestart = SimpleStorage.EditGroup("MkMobileStorage").Get<bool>("NotifyUserAboutBTRestart", false);
                    // Created disarmed. StartEMCPresenceWriter arms it, and EMCPresenceTick
                    // re-arms it after each run.
                    EMCPresenceTimer = new Timer(EMCPresenceTick, null, Timeout.Infinite, Timeout.Infinite);
                }
                catch (Exception ex)
                {
                    DroidUtilities.LogAnalytics(DroidLogMethod.ONCREATE +  " Inner Task",  string.Format(DroidLogMessages.ERRINCREATEBLESVC, ex.Message), LogType.Exception);
                }
            });
            Task.Run(() =>
            {
                // Daily alarm scheduling runs on its own task, so a failure there does not affect
                // the main setup.
                DroidUtilities.ScheduleDailyAlarmManager_Idle(Android.App.Application.Context, string.Empty);
            });
            try
            {
                GeofenceHelper.Instance?.CreateGeofenceRegion();
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(DroidLogMethod.ONCREATE,  string.Format(DroidLogMessages.ERRORINREGGEOFNC, ex.Message), LogType.Exception);
            }
            // On SDK 31 and above without the read-phone-state permission, the method returns here
            // and no call-state listener is attached.
            if ((int)Build.VERSION.SdkInt >= 31 && !PermissionHelper.HasReadPhoneStatePermission())
            {
                return;
            }
            PhoneCallDetector phoneCallDetector = new PhoneCallDetector();
            TelephonyManager TelephonyMgr = (TelephonyManager)this.GetSystemService(TelephonyService);
            // Subscribes the detector to call-state changes only.
            TelephonyMgr.Listen(phoneCallDetector, (PhoneStateListenerFlags)PhoneStateListenerFlags.CallState);
        }

        /// <summary>
        /// On SDK 26 and above, builds an ongoing notification with a close action and a tap target
        /// that opens MainActivity, and starts the foreground service with it. It is hidden on the
        /// lock screen. Failures are logged with their stack trace.
        /// </summary>
        private void registerForeGroundService()
        {
            try
            {
                if ((int)Build.VERSION.SdkInt >= 26)
                {
                    isForgroundService = true;
                    List<AndroidX.Core.App.NotificationCompat.Action> actionList = new List<AndroidX.Core.App.NotificationCompat.Action>();
                    actionList.Add(this.BuildStopServiceAction());
                    NotificationEntity notify = new NotificationEntity
                    {
                        Id = SERVICE_RUNNING_NOTIFICATION_ID,
                        ContentTitle = EnterpriseHelper.GetTextForCurrentEnterprise(global::Android.App.Application.Context, this.Resources.GetString(Resource.String.app_name)),
                        ContentText = EnterpriseHelper.GetTextForCurrentEnterprise(global::Android.App.Application.Context, DroidLogMessages.KPRUNNING),
                        SmallIcon = Resource.Drawable.ic_notification_3,
                        ContentIntent = this.BuildIntentToShowMainActivity(),
                        LockscreenVisibility = NotificationVisibility.Secret,
                        Actions = actionList,
                        IsOnGoing = true,
                        TickerText = EnterpriseHelper.GetTextForCurrentEnterprise(global::Android.App.Application.Context, DroidLogMessages.KPRUNNING)
                    };
                    Notification nty = new NotificationHelper(global::Android.App.Application.Context).CreateServiceNotification(notify);
                    // Uses the same id as the notification entity, so the service notification can
                    // be updated in place.
                    this.StartForeground(SERVICE_RUNNING_NOTIFICATION_ID, nty);
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(DroidLogMethod.STARTSERVICEASFOREGROUND,  string.Format(DroidLogMessages.TRACEANDMESSAGE, ex.StackTrace, ex.Message), LogType.Exception);
            }
        }

        /// <summary>
        /// Stops the service on SDK 26 and above and clears the foreground flag on every SDK level.
        /// </summary>
        private void unRegisterForegroundServcie()
        {
            if ((int)Build.VERSION.SdkInt >= 26)
            {
                try
                {
                    StopSelf();
                }
                catch (Exception ex)
                {
                    DroidUtilities.LogAnalytics(DroidLogMethod.UNREGISTERFOREGROUNDSERVCIE, ex.Message, LogType.Exception);
                }
            }
            isForgroundService = false;
        }

        /// <summary>
        /// Builds the tap target for the service notification. Request code 0 with UpdateCurrent
        /// means every rebuild replaces the extras of the earlier PendingIntent instead of creating
        /// a new one.
        /// </summary>
        private PendingIntent BuildIntentToShowMainActivity()
        {
            var notificationIntent = new Intent(this, typeof(MainActivity));
            notificationIntent.SetAction("kastlepresence.action.MAIN_ACTIVITY");
            notificationIntent.SetFlags(ActivityFlags.SingleTop | ActivityFlags.ClearTask);
            notificationIntent.PutExtra(SERVICE_STARTED_KEY, true);
            PendingIntent pendingIntent;
            // SDK 31 and above requires each PendingIntent to declare mutability, so the flag from
            // DroidUtilities.PendingIntentsFlag is ORed in there.
            if ((int)Build.VERSION.SdkInt >= 31)
            {
                pendingIntent = PendingIntent.GetActivity(this, 0, notificationIntent, PendingIntentFlags.UpdateCurrent | DroidUtilities.PendingIntentsFlag());
            }
            else
            {
                pendingIntent = PendingIntent.GetActivity(this, 0, notificationIntent, PendingIntentFlags.UpdateCurrent);
            }
            return pendingIntent;
        }

        /// <summary>
        /// Builds a notification action that sends the RESTART_TIMER action to this service, which
        /// OnStartCommand handles by calling DroidUtilities.StartBLEService.
        /// </summary>
        private AndroidX.Core.App.NotificationCompat.Action BuildStartServiceAction()
        {
            var startServiceIntent = new Intent(this, this.GetType());
            startServiceIntent.SetAction("kastlepresence.action.RESTART_TIMER");
            var startServicePendingIntent = PendingIntent.GetService(this, 0, startServiceIntent, PendingIntentFlags.Immutable);
            return new AndroidX.Core.App.NotificationCompat.Action.Builder(Resource.Drawable.abc_ic_media_route_play_mtrl, this.GetText(Resource.String.restart_service), startServicePendingIntent).Build();
        }

        /// <summary>
        /// Builds the notification action that sends STOP_SERVICE to this service. OnStartCommand
        /// then stops the foreground service and the service itself.
        /// </summary>
        private AndroidX.Core.App.NotificationCompat.Action BuildStopServiceAction()
        {
            var stopServiceIntent = new Intent(this, this.GetType());
            stopServiceIntent.SetAction("kastlepresence.action.STOP_SERVICE");
            var stopServicePendingIntent = PendingIntent.GetService(this, 0, stopServiceIntent, PendingIntentFlags.Immutable);
            return new AndroidX.Core.App.NotificationCompat.Action.Builder(global::Android.Resource.Drawable.IcMenuCloseClearCancel, this.GetText(Resource.String.close_kpp_service), stopServicePendingIntent).Build();
        }

        /// <summary>
        /// Builds a notification action that sends the elevator-preference action to this service,
        /// using the application context for the PendingIntent.
        /// </summary>
        private AndroidX.Core.App.NotificationCompat.Action buildElevatorPreferenceAction()
        {
            var startServiceIntent = new Intent(this, this.GetType());
            startServiceIntent.SetAction("kastlepresence.action.Open_ElevtorPreference");
            var startServicePendingIntent = PendingIntent.GetService(global::Android.App.Application.Context, 0, startServiceIntent, PendingIntentFlags.Immutable);
            return new AndroidX.Core.App.NotificationCompat.Action.Builder(global::Android.Resource.Drawable.IcMenuCloseClearCancel, this.GetText(Resource.String.secure_my_elevator_txt), startServicePendingIntent).Build();
        }
        /// <summary>
        /// Returns Sticky on every path, so Android recreates the service after killing it. Action
        /// handling runs only on SDK 26 and above. Any other non-empty action does nothing.
        /// </summary>
        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            // A null intent (Android's sticky restart) or an intent without an action is treated
            // as a fresh start and runs the full initialization.
            if (intent == null || intent.Action == null)
            {
                initializeService();
                return StartCommandResult.Sticky;
            }
            if (!string.IsNullOrWhiteSpace(intent?.Action) && (int)Build.VERSION.SdkInt >= 26)
            {
                // START_SERVICE only records that the service is running. It does not initialize
                // again.
                if (intent.Action.Equals("kastlepresence.action.START_SERVICE"))
                {
                    if (isStarted)
                    {
                        Log.Info(DroidLogMethod.GALDARIX,  DroidLogMessages.SVCALLREADYRUNNING);
                    }
                    else
                    {
                        Log.Info(DroidLogMethod.GALDARIX,  DroidLogMessages.SVCSTARTING);
                        isStarted = true;
                    }
                }
                else if (intent.Action.Equals("kastlepresence.action.STOP_SERVICE"))
                {
                    Log.Info(DroidLogMethod.GALDARIX,  DroidLogMessages.SVCSTOPPING);
                    // Removes the foreground notification before stopping, so it does not stay on
                    // screen after a STOP action.
                    StopForeground(true);
                    StopSelf();
                    isStarted = false;
                }
                else if (intent.Action.Equals("kastlepresence.action.RESTART_TIMER"))
                {
                    DroidUtilities.StartBLEService();
                    Log.Info(DroidLogMethod.GALDARIX,  DroidLogMessages.TIMERRESTARTING);
                }
                else if(intent.Action.Contains("kastlepresence.action.Open_KPKLock"))
                {
                    DroidUtilities.UnlockKPKReader(intent);
                    return StartCommandResult.Sticky;
                }
            }
            return StartCommandResult.Sticky;
        }

        /// <summary>
        /// Tears down in a fixed order. StopBleScanner runs while the timers still exist, so its
        /// SetScanTimer and SetDoorTimer calls take effect. After the timers are disposed and set
        /// to null, later Set calls only log. The log queue is saved last. If anything throws, the
        /// catch block nulls the receiver and sensor references so that a later InitializeListeners
        /// registers them again.
        /// </summary>
        public override void OnDestroy()
        {
            try
            {
                DroidUtilities.LogAnalytics(DroidLogMethod.ONDESTROY,  DroidLogMessages.BLESVCDESTROYED, LogType.Info);
                isStarted = false;
                unRegisterForegroundServcie();
                StopBleScanner();
                lock (scanTimerLock)
                {
                    ScanTimer?.Dispose();
                    ScanTimer = null;
                }
                lock (doorTimerLock)
                {
                    DoorProcessTimer?.Dispose();
                    DoorProcessTimer = null;
                }
                lock (emcLocker)
                {
                    EMCPresenceTimer?.Dispose();
                    EMCPresenceTimer = null;
                }
                DroidUtilities.UnRegisterBrodcastReceiver(global::Android.App.Application.Context, BluetoothReceiver);
                BluetoothReceiver = null;
                DroidUtilities.UnRegisterBrodcastReceiver(global::Android.App.Application.Context, ScreenStateReceiver);
                ScreenStateReceiver = null;
                if (_sensorMgr != null)
                {
                    if (_proximity != null)
                    {
                        try
                        {
                            _sensorMgr.UnregisterListener(this, _proximity);
                        }
                        catch (Exception ex)
                        {
                            DroidUtilities.LogAnalytics(DroidLogMethod.ONDESTROY,  ex.Message, LogType.Exception);
                        }
                    }
                    if(_stepDetector!=null)
                    {
                        try
                        {
                            _sensorMgr.UnregisterListener(this, _stepDetector);
                        }
                        catch (Exception ex)
                        {
                            DroidUtilities.LogAnalytics(DroidLogMethod.ONDESTROY,  ex.Message, LogType.Exception);
                        }
                    }
                }
                _sensorMgr?.Dispose();
                _sensorMgr = null;
                IsBeaconPresent = false;
                // Broadcasts a final, cleared carousel so that the UI and the widget drop the
                // readers they are showing.
                SendReaderData(true);
                SimpleStorage.SetContext(Android.App.Application.Context);
                var storedLogQueue = logQueue ?? new FixedSizedQueue<LogInfo>(500);
                SimpleStorage.EditGroup("MkMobileStorage").Put("Log", storedLogQueue);
                currentInstance = null;
            }
            catch
            {
                BluetoothReceiver = null;
                ScreenStateReceiver = null;
                _sensorMgr = null;
            }
            base.OnDestroy();
        }

        /// <summary>
        /// Registers the Bluetooth-state and screen on/off receivers only when their fields are
        /// null, so repeated calls do not register twice. The sensor manager is fetched again on
        /// each call. Proximity is registered at normal rate, and the step detector at the fastest
        /// rate, only when activity recognition is allowed.
        /// </summary>
        private void InitializeListeners()
        {
            if (BluetoothReceiver == null)
            {
                BluetoothReceiver = new BluetoothStatusReceiver(null);
                IntentFilter intentFilter = new IntentFilter(BluetoothAdapter.ActionStateChanged);
                DroidUtilities.RegisterBroadcastReceiver(global::Android.App.Application.Context, BluetoothReceiver, intentFilter);
            }
            if (ScreenStateReceiver == null)
            {
                ScreenStateReceiver = new ScreenStatusReceiver();
                IntentFilter filter = new IntentFilter();
                filter.AddAction(Intent.ActionScreenOn);
                filter.AddAction(Intent.ActionScreenOff);
                DroidUtilities.RegisterBroadcastReceiver(global::Android.App.Application.Context, ScreenStateReceiver, filter);
            }
            _sensorMgr = GetSystemService("sensor") as SensorManager;
            if (_sensorMgr != null)
            {
                _proximity = _sensorMgr.GetDefaultSensor(global::Android.Hardware.SensorType.Proximity);
                RegisterSensor(_proximity, SensorType.Proximity, SensorDelay.Normal);

                if((int)Build.VERSION.SdkInt >= 29)
                {
                    // On SDK 29 and above, activity recognition is a runtime permission, so the
                    // default of true is replaced by the actual grant. Without it, no step
                    // detector is registered and the stillness stop is skipped.
                    HasActivityRecognitionPermission = global::Android.App.Application.Context?.CheckSelfPermission(Android.Manifest.Permission.ActivityRecognition) == Android.Content.PM.Permission.Granted;
                    DroidUtilities.LogAnalytics("initializeListeners", $"Activity Recognition Permission: {HasActivityRecognitionPermission}", LogType.Info);
                }
                if(HasActivityRecognitionPermission)
                {
                    _stepDetector = _sensorMgr.GetDefaultSensor(global::Android.Hardware.SensorType.StepDetector);
                    RegisterSensor(_stepDetector, SensorType.StepDetector,SensorDelay.Fastest);
                }
            }
        }
        /// <summary>
        /// A null sensor, as on a device without that hardware, is skipped quietly. Registration
        /// failures are logged at Info level and not rethrown.
        /// </summary>
        private static void RegisterSensor(Sensor sensor, SensorType sensorType, SensorDelay sensorDelay)
        {
            if (sensor != null && _sensorMgr != null)
            {
                try
                {
                    _sensorMgr?.RegisterListener(currentInstance, sensor, sensorDelay);
                }
                catch (Exception ex)
                {
                    DroidUtilities.LogAnalytics(DroidLogMethod.REGISTERSENSOR,  string.Format(DroidLogMessages.PROBLEMTOREGISTERSENSOR, sensorType.ToString(), ex.Message), LogType.Info);
                }
            }
        }
        private static bool CheckEmergencyInitiated()
        {
            return false;
        }

        /// <summary>
        /// Stops the scanner and returns true when low-power mode is on, no scanning screen is in
        /// front, and more than 15 s have passed since a sensor event last allowed scanning. In
        /// every other case it returns false and leaves scanning alone.
        /// </summary>
        private static bool CheckLowPowerMode()
        {
            bool stopService = false;
            try
            {
                if (IslowPowerModeEnabled && !IsContinueScanning)
                {
                    if (LowPowerModeStartScanTime.AddSeconds(15) < DateTime.Now)
                    {
                        StopBleScanner();
                        stopService = true;
                    }
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(DroidLogMethod.CHECKLOWPOWERMODE,  ex.Message, LogType.Exception);
            }
            return stopService;
        }

        /// <summary>
        /// Picks at most one device per tick from the recent discoveries and hands it to
        /// DoorFunction. It re-arms itself periodically after processing, or once when it bails out
        /// early.
        /// </summary>
        private static void DoorTimerTick(object state)
        {
            try
            {
                // While a GATT connection is in progress, no new device is handled. The timer only
                // re-arms for another check.
                if (DroidBleManager.IsConnected)
                {
                    SetDoorTimer(DoorProcessInterval, Timeout.Infinite);
                    return;
                }
                // The counter resets as soon as a scan is running. Five consecutive idle ticks
                // restart the scan timer 100 ms later with period scanTime.
                notScanStartedCouner = !DroidBleManager.IsScanStarted ? notScanStartedCouner + 1 : 0;
                if (notScanStartedCouner > 4)
                {
                    notScanStartedCouner = 0;
                    SetScanTimer(100, scanTime);
                    SetDoorTimer(DoorProcessInterval, Timeout.Infinite);
                    return;
                }
                List<DeviceDiscoveredEventArgs> recentlyDiscoveredDevices = DiscoverDeviceList.All();
                if (recentlyDiscoveredDevices != null && recentlyDiscoveredDevices.Count > 0)
                {
                    DroidUtilities.LogAnalytics(DroidLogMethod.DOORTIMERTICK,  string.Format(DroidLogMessages.NOOFDEVICESDISCOVERED, recentlyDiscoveredDevices.Count), LogType.Info);
                    DeviceDiscoveredEventArgs deviceToProcess = null;
                    // The most frequently seen device wins unless another is at least 5 dBm
                    // stronger. GroupBy keeps the RSSI-descending order inside each group, so the
                    // first element of a group is that device's strongest reading. For example, if
                    // A is seen once at -60 and B four times with a best of -63, then -60 < -58
                    // and B is chosen. If B's best were -66, then -60 < -61 fails and A is chosen.
                    // Ties on count go to the group containing the strongest reading.
                    var sortedByHighestRssiSignalFirst = recentlyDiscoveredDevices
                        .OrderByDescending(x => x.Rssi);
                    var highestRssiSignal = sortedByHighestRssiSignalFirst.First();
                    DeviceDiscoveredEventArgs deviceWithMaxRssiSignal = null;
                    var deviceWithMaxReadsRSSI = sortedByHighestRssiSignalFirst
                        .GroupBy(x => x.Device.Address)
                        .OrderByDescending(x => x.Count())
                        .FirstOrDefault();
                    if (deviceWithMaxReadsRSSI != null)
                    {
                        deviceWithMaxRssiSignal = deviceWithMaxReadsRSSI.First();
                    }
                    if (deviceWithMaxRssiSignal != null && highestRssiSignal.Rssi < deviceWithMaxRssiSignal.Rssi + 5)
                    {
                        deviceToProcess = deviceWithMaxRssiSignal;
                    }
                    else
                    {
                        deviceToProcess = highestRssiSignal;
                    }
                    if (deviceToProcess != null)
                    {
                        DoorFunction(deviceToProcess);
                    }
                }
                else
                {
                    DroidUtilities.LogAnalytics(DroidLogMethod.DOORTIMERTICK,  string.Format(DroidLogMessages.DISCOVEREDDEVICENULLORZERO, DroidBleManager.IsScanStarted), LogType.Info);
                }
                // Re-arms with a period as well as a due time, so door ticks continue every
                // DoorProcessInterval even if a later path does not re-arm.
                SetDoorTimer(DoorProcessInterval, DoorProcessInterval);
            }
            catch (Exception ex)
            {
                // A failure while processing still re-arms the timer, so one bad record does not
                // stop door processing.
                SetDoorTimer(DoorProcessInterval, DoorProcessInterval);
                DroidUtilities.LogAnalytics(DroidLogMethod.DOORTIMERTICK,  string.Format(DroidLogMessages.STACKTRACEANDMESSAGE, ex.StackTrace, ex.Message), LogType.Info);
            }
        }

        /// <summary>
        /// Decides on each tick whether to wait, stop or restart a scan window. Each return path
        /// either re-arms the scan timer or leaves it disarmed on purpose, and in the disarmed case
        /// only another caller of SetScanTimer restarts scanning.
        /// </summary>
        private static void ScanTimerTick(object state)
        {
            try
            {
                bool wasConnected = DroidBleManager.IsConnected;
                if (wasConnected)
                {
                    // After a connection request, scanning is held off for 6000 ms on SDK levels
                    // above 23, and 3000 ms otherwise. For example, a request made 2 s ago on SDK
                    // 30 leaves 4000 ms, so the scan tick moves to 4000 ms and the door tick to
                    // 4200 ms.
                    var secondsToWait = (DroidBleManager.LastConnectionRequestAt.AddMilliseconds(BuildNumber > BuildVersionCodes.M ? 6000 : 3000) - DateTime.Now).TotalMilliseconds;
                    if (secondsToWait > 0)
                    {
                        SetScanTimer(Convert.ToInt32(secondsToWait), Timeout.Infinite);
                        SetDoorTimer(Convert.ToInt32(secondsToWait) + 200, Timeout.Infinite);
                        DroidUtilities.LogAnalytics(DroidLogMethod.SCANTIMERTICK,  DroidLogMessages.JUSTWAITINGFORAGTTCBK, LogType.Info);
                        return;
                    }
                    else
                    {
                        // Once the hold-off has passed, the connection is treated as finished so
                        // that scanning can resume.
                        DroidBleManager.IsConnected = false;
                    }
                }
                if (DroidBleManager.IsScanStarted)
                {
                    // A window that is still running is allowed to finish. For example, with
                    // scanTime 8000 and a scan started 3 s ago, the tick is re-armed for 5000 ms.
                    var waitFor = Convert.ToInt32((DroidBleManager.LastScanStartedAt.AddMilliseconds(scanTime) - DateTime.Now).TotalMilliseconds);
                    // Reset remaining time
                    if (waitFor > 0)
                    {
                        SetScanTimer(waitFor, Timeout.Infinite);
                        return;
                    }
                }
                DroidUtilities.LogAnalytics(DroidLogMethod.SCANTIMERTICK,  DroidLogMessages.SCNTIMERCALLED, LogType.Info);
                // Disarms the timer while this tick decides, so a second tick cannot overlap. A
                // later step re-arms it.
                SetScanTimer(Timeout.Infinite, Timeout.Infinite);
                Task.Factory.StartNew(() =>
                {
                    try
                    {
                        isEMCInitiated = CheckEmergencyInitiated();
                    }
                    catch (Exception ex)
                    {
                        DroidUtilities.LogAnalytics(DroidLogMethod.SCANTIMERTICK,  ex.Message, LogType.Exception);
                    }
                });
                ResetElevatorFlag();
                // With no adapter, or with Bluetooth off, both timers are disarmed through
                // StopBleScanner. OnSensorChanged also ignores events while Bluetooth is off.
                if (_bluetoothAdapter == null || (!_bluetoothAdapter.IsEnabled))
                {
                    DroidUtilities.LogAnalytics(DroidLogMethod.SCANTIMERTICK,  DroidLogMessages.BTADPTRNOTENABLED, LogType.Info);
                    StopBleScanner();
                    return;
                }
                SimpleStorage.SetContext(Android.App.Application.Context);
                // Refreshes the widget flag from storage on each tick. DoorFunction reads this
                // flag to decide whether tile taps are honoured.
                IsAppWidgetEnabled = SimpleStorage.EditGroup("MkMobileStorage").Get<bool>("IsAppWidgetEnabled", false);
                sleepTime = 200;
                if (IsContinueScanning)
                {
                    SendReaderData(false);
                }
                // Reads low-power mode again on each tick, so switching it on or off takes effect
                // within one window.
                IslowPowerModeEnabled = DroidUtilities.IsLowPowerModeEnabled(Android.App.Application.Context);
                if (IslowPowerModeEnabled)
                {
                    // In low-power mode, scanning continues only during an alert, while a scanning
                    // screen is in front, or for 15 s after the last sensor-driven start.
                    if (!HomeFragment.IsAlertSend && !IsContinueScanning)
                    {
                        if (LowPowerModeStartScanTime.AddSeconds(15) < DateTime.Now)
                        {
                            DroidUtilities.LogAnalytics(DroidLogMethod.SCANTIMERTICK,  DroidLogMessages.LPMSCNTIMEELAPSED, LogType.Info);
                            StopBleScanner();
                            return;
                        }
                    }
                }
                else if (DroidUtilities.IsForgroundEnabled(Android.App.Application.Context) && !IsScreenOn)
                {
                    DroidUtilities.LogAnalytics(DroidLogMethod.SCANTIMERTICK,  DroidLogMessages.FOREGROUNDMODEENABLED, LogType.Info);
                    StopBleScanner();
                    return;
                }

                // Stillness stop: with activity permission, outside low-power mode, with no step
                // for over 120 s, no scanning screen in front and no future geofence hold,
                // scanning stops and pending entry or exit records are sent.
                if (HasActivityRecognitionPermission && !IslowPowerModeEnabled && (lastStepDetectedAt.AddSeconds(120) < DateTime.Now && !IsContinueScanning && FirstGeoFenceEntryAt < DateTime.Now))
                {
                    DroidUtilities.LogAnalytics(DroidLogMethod.SCANTIMERTICK,  DroidLogMessages.DEVICENOTINMOVEMENT, LogType.Info);
                    StopBleScanner();
                    CheckBuildingEntryExitApi();
                    return;
                }
                // Stops the current scan and pauses 600 ms after a connection (200 ms otherwise)
                // before starting a new one. The scan timer is armed for scanTime before scanning
                // begins, so the next tick lands at the end of this window. The door timer then
                // starts a fresh processing cycle.
                Task.Factory.StartNew(async () =>
                {
                    DroidBleManager.Current.StopScanningForDevices();
                    await Task.Delay(wasConnected ? 600 : 200);
                    SetScanTimer(scanTime, Timeout.Infinite);
                    DroidUtilities.LogAnalytics(DroidLogMethod.SCANTIMERTICK,  DroidLogMessages.BGNSCNPROCESS, LogType.Info);
                    DroidBleManager.Current.BeginScanningForDevices();
                    SetDoorTimer(DoorProcessInterval, Timeout.Infinite);
                    DroidUtilities.LogAnalytics(DroidLogMethod.SCANTIMERTICK,  string.Format(DroidLogMessages.STARTSCANFOR, scanTime), LogType.Info);
                });
                // Registers the step detector if it was not obtained earlier, so a sensor that
                // failed at startup is picked up on a later tick.
                if (_stepDetector == null && HasActivityRecognitionPermission)
                {
                    _stepDetector = _sensorMgr.GetDefaultSensor(global::Android.Hardware.SensorType.StepDetector);
                    RegisterSensor(_stepDetector, SensorType.StepDetector, SensorDelay.Fastest);
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(DroidLogMethod.SCANTIMERTICK,  string.Format("{0} {1}", ex.StackTrace, ex.Message), LogType.Exception);
            }
            finally
            {
                // Recorded even when the tick fails or returns early. OnSensorChanged compares
                // this time against the scan interval.
                lastScanTimerInvoked = DateTime.Now;
            }
        }

        /// <summary>
        /// Runs on the thread pool. Once 30 s pass without a reader or beacon read, it clears
        /// ElevatorReaderFlag and ElevatorCounter on every whitelisted reader, and only when at
        /// least one of them is set. A null whitelist throws inside the task, and the exception is
        /// logged at debug level.
        /// </summary>
        private static void ResetElevatorFlag()
        {
            Task.Factory.StartNew(() =>
            {
                try
                {
                    if (LastReadTime.AddSeconds(30) < DateTime.Now)
                        if(CustomReaderWhiteList.Any(x => x.ElevatorReaderFlag || x.ElevatorCounter > 0))
                        {
                            foreach (var reader in CustomReaderWhiteList)
                            {
                                reader.ElevatorReaderFlag = false;
                                reader.ElevatorCounter = 0;
                            }
                        }
                }
                catch (Exception ex)
                {
                    Android.Util.Log.Debug(DroidLogMethod.RESETELEVATORFLAG,  ex.Message);
                }
            });
        }
        /// <summary>
        /// Starts the save of failed entry and exit records on the thread pool, only when more than
        /// 5 minutes have passed since LastEntryExitRetryTime. It does not update that time itself.
        /// </summary>
        private static void RetryAllFailedGeofence()
        {
            try
            {
                if (LastEntryExitRetryTime.AddMinutes(5) < DateTime.Now)
                {
                    Task.Factory.StartNew(() =>
                    {
                        DroidUtilities.SaveAllFailedEntryExit();
                    });
                }
            }catch(Exception ex)
                {
                Android.Util.Log.Debug(DroidLogMethod.RETRYALLFAILEDGEOFENCE, ex.Message);
            }
        }
        /// <summary>
        /// Starts the EMC presence work on the thread pool without waiting for it. It re-arms the
        /// one-shot timer for another EMCPresenceInterval only while the writer is marked as
        /// started, then clears the reading flag.
        /// </summary>
        private static void EMCPresenceTick(object state)
        {
            try
            {
                IsReadingEMCBeaconDetails = true;
                Task.Factory.StartNew(() =>
                {
                    DroidUtilities.EMCPresence(Android.App.Application.Context);
                });
            }
            catch (Exception ex)
            {
                Log.Debug(DroidLogMethod.ERROR,  ex.Message);
            }
            finally
            {
                if (isEMCPresenceWriterStarted)
                {
                    try
                    {
                        EMCPresenceTimer?.Change(EMCPresenceInterval, Timeout.Infinite);
                    }
                    catch (Exception ex)
                    {
                        DroidUtilities.LogAnalytics("EMCPresenceTick",  ex.Message, LogType.Exception);
                    }
                }
                IsReadingEMCBeaconDetails = false;
            }
        }
        /// <summary>
        /// Under emcLocker, turns beacon scanning off and disarms the EMC timer if the writer was
        /// running. A tick already in progress finds the flag false and does not re-arm.
        /// </summary>
        public static void StopEMCPresenceWriter()
        {
            try
            {
                lock (emcLocker)
                {
                    IsScanForBeacons = false;
                    if (EMCPresenceTimer != null && isEMCPresenceWriterStarted)
                    {
                        isEMCPresenceWriterStarted = false;
                        EMCPresenceTimer?.Change(Timeout.Infinite, Timeout.Infinite);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Debug(DroidLogMethod.ERROR,  ex.Message);
            }
        }
        /// <summary>
        /// Under emcLocker, turns beacon scanning on and schedules the first EMC tick one interval
        /// from now. If the timer has not been created yet, only IsScanForBeacons changes and the
        /// writer stays marked as stopped.
        /// </summary>
        public static void StartEMCPresenceWriter()
        {
            try
            {
                lock (emcLocker)
                {
                    IsScanForBeacons = true;
                    if (EMCPresenceTimer != null)
                    {
                        isEMCPresenceWriterStarted = true;
                        EMCPresenceTimer.Change(EMCPresenceInterval, Timeout.Infinite);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Debug(DroidLogMethod.ERROR, ex.Message);
            }
        }
        /// <summary>
        /// Runs on the thread pool. A reader already in the list only has its entries' timestamps
        /// refreshed and its identity republished. A new reader is turned into a BeaconDetails
        /// entry whose Major and Minor come from its VObjectID. After either path, the list is cut
        /// to the 10 newest entries by DateTime.
        /// </summary>
        private static void AddReaderInPresenceList(BleReaderDetails CurrentReader)
        {
            Task.Factory.StartNew(() =>
            {
                try
                {
                    if (IsReadingEMCBeaconDetails)
                        return;
                    if (EMCBeaconDetails == null)
                    {
                        EMCBeaconDetails = new BlockingCollection<BeaconDetails>();
                    }

                    if (EMCBeaconDetails.Any(x => x.ReaderId == CurrentReader.ReaderId))
                    {
                        // Every entry for this reader gets the current time, and the last one sets
                        // the published Major and Minor.
                        foreach (var beacon1 in EMCBeaconDetails.Where(x => x.ReaderId == CurrentReader.ReaderId))
                        {
                            beacon1.DateTime = DateTime.Now;
                            RssiValue = CurrentReader.ActionRssi;
                            Major = beacon1.Major;
                            Minor = beacon1.Minor;
                        }
                        // Rebuilds the collection from the 10 newest entries, so the list stays
                        // bounded no matter how many readers are seen.
                        var OrderedBeaconList1 = EMCBeaconDetails.OrderByDescending(x => x.DateTime).Take(10);
                        var orderedBeaconCollection1 = new BlockingCollection<BeaconDetails>();
                        foreach (var item in OrderedBeaconList1)
                        {
                            orderedBeaconCollection1.Add(item);
                        }
                        EMCBeaconDetails = orderedBeaconCollection1;
                        return;
                    }
                    uint vObjectId = 0;
                    // A reader without a VObjectID is treated as 0, so its Major and Minor are
                    // both 0.
                    if (CurrentReader.VObjectID.HasValue)
                    {
                        vObjectId = (uint)CurrentReader.VObjectID.Value;
                    }
                    // BitConverter uses the machine's byte order. On a little-endian device,
                    // VObjectID 0x00030005 gives Minor 5 from the low two bytes and Major 3 from
                    // the high two bytes.
                    byte[] bytes = BitConverter.GetBytes(vObjectId);
                    var minor = BitConverter.ToUInt16(bytes, 0);
                    var major = BitConverter.ToUInt16(bytes, 2);

                    RssiValue = CurrentReader.ActionRssi;
                    Major = major;
                    Minor = minor;
                    HomeFragment.IsDragComplete = false;
                    BeaconDescription beaconDescription = null;
                    // Copies the matching authorized beacon's fields into a new description. If no
                    // beacon matches, the entry carries a null description.
                    if (AuthorizedBeacons != null)
                    {
                        var authorizedBeacon = AuthorizedBeacons.FindAll(x => x.VObjectID == vObjectId).FirstOrDefault();
                        if (authorizedBeacon != null)
                        {
                            beaconDescription = new BeaconDescription
                            {
                                BuildingNumber = authorizedBeacon.BuildingNumber,
                                Description = authorizedBeacon.Description,
                                FloorDescription = authorizedBeacon.FloorDescription,
                                FloorNumber = authorizedBeacon.FloorNumber,
                                HotSpotId = authorizedBeacon.HotSpotId,
                                InstID = authorizedBeacon.InstID,
                                VObjectID = authorizedBeacon.VObjectID
                            };
                        }
                    }
                    BeaconDetails beacon = new BeaconDetails
                    {
                        DateTime = DateTime.Now,
                        Major = major,
                        Minor = minor,
                        ReaderId = CurrentReader.ReaderId,
                        RSSIValue = ActionRssi,
                        BeaconDescription = beaconDescription
                    };
                    EMCBeaconDetails.Add(beacon);

                    var OrderedBeaconList = EMCBeaconDetails.OrderByDescending(x => x.DateTime).Take(10);
                    var orderedBeaconCollection = new BlockingCollection<BeaconDetails>();
                    foreach (var item in OrderedBeaconList)
                    {
                        orderedBeaconCollection.Add(item);
                    }
                    EMCBeaconDetails = orderedBeaconCollection;
                }
                catch (Exception ex)
                {
                    Log.Debug(DroidLogMethod.ERROR,  ex.Message);
                }
            });
        }

        /// <summary>
        /// Adds a beacon unless one with the same Major and Minor is already listed, in which case
        /// the timestamps of the existing entries are refreshed instead. It does nothing while EMC
        /// details are being read, and nothing for a null beacon.
        /// </summary>
        private static void AddBeaconInPresenceList(BeaconDetails beacon)
        {
            try
            {
                if (IsReadingEMCBeaconDetails)
                    return;
                if (EMCBeaconDetails == null)
                {
                    EMCBeaconDetails = new BlockingCollection<BeaconDetails>();
                }

                if (beacon != null)
                {
                    if (!EMCBeaconDetails.Any(x => x.Major == beacon.Major && x.Minor == beacon.Minor))
                    {
                        EMCBeaconDetails.Add(beacon);
                    }
                    else
                    {
                        foreach (var item in EMCBeaconDetails.Where(x => x.Major == beacon.Major && x.Minor == beacon.Minor))
                        {
                            item.DateTime = beacon.DateTime;
                        }
                    }
                    var OrderedBeaconList = EMCBeaconDetails.OrderByDescending(x => x.DateTime).Take(10);
                    var orderedBeaconCollection = new BlockingCollection<BeaconDetails>();
                    foreach (var item in OrderedBeaconList)
                    {
                        orderedBeaconCollection.Add(item);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Debug(DroidLogMethod.ERROR, ex.Message);
            }
        }
        /// <summary>
        /// Calls the entry/exit API on the thread pool only when pending records exist, and does
        /// not wait for the result.
        /// </summary>
        public static void CheckBuildingEntryExitApi()
        {
            if (buildEntryExit?.Count > 0)
            {
                Task.Factory.StartNew(async () =>
                {
                    await GeofenceTransitionsIntentService.BuildingEntryExit();
                });
            }
        }
        /// <summary>
        /// Disarms both timers before stopping the scan, so no tick restarts it. The movement flag
        /// is cleared under sensorLocker, which lets the next step or proximity event re-arm
        /// scanning. A cleared carousel is then broadcast.
        /// </summary>
        public static void StopBleScanner()
        {
            try
            {
                DroidUtilities.LogAnalytics(DroidLogMethod.STOPBLESCANNER,  DroidLogMessages.STOPSCANNING, LogType.Info);
                SetScanTimer(Timeout.Infinite, Timeout.Infinite);
                SetDoorTimer(Timeout.Infinite, Timeout.Infinite);
                DroidBleManager.Current.StopScanningForDevices();
                Task.Factory.StartNew(() =>
                {
                    lock (sensorLocker)
                    {
                        IsDeviceInMovement = false;
                    }
                });
                sleepTime = 200;
                SendReaderData(true);
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(DroidLogMethod.STOPBLESCANNER,  ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Handles a user-initiated alert at the first whitelisted reader seen. It publishes the
        /// reader identity, stamps the reader, and sets the lockout code from
        /// HomeFragment.doorAction. It then connects to the reader with the stored sequence number.
        /// IsAlertSend is cleared here, so later readings go through normal processing.
        /// </summary>
        private static void SendAlert(BleReaderDetails CurrentReader, int rssi, DeviceDiscoveredEventArgs e)
        {
            uint vObjectId = 0;
            if (CurrentReader.VObjectID.HasValue)
            {
                vObjectId = (uint)CurrentReader.VObjectID.Value;
            }
            byte[] bytes = BitConverter.GetBytes(vObjectId);
            // Minor is the low 16 bits of VObjectID and Major the high 16 bits, in the same way as
            // in AddReaderInPresenceList.
            Minor = BitConverter.ToUInt16(bytes, 0);
            Major = BitConverter.ToUInt16(bytes, 2);
            RssiValue = rssi;
            CurrentReader.ReaderMacAddress = e.Device.Address;
            CurrentReader.PresenceWriteTime = DateTime.Now;
            HomeFragment.ChangeSequenceNumber();
            HomeFragment.IsAlertOrPresence = true;
            HomeFragment.IsAlertSend = false;
            if (HomeFragment.doorAction == DoorAction.GrantInformalAccess) // this is done for Informal access when presence reader is tapped
            {
                CurrentReader.EntryLockoutCode = EntryLockoutCode.InformalAccess;
                ConnectivityManager connectivityManager = (ConnectivityManager)Android.App.Application.Context.GetSystemService(Android.App.Application.ConnectivityService);
                Network networkCapabilities = connectivityManager.ActiveNetwork;
                NetworkCapabilities activeNetworkCapabilities = connectivityManager.GetNetworkCapabilities(networkCapabilities);
                // The informal-access response is sent only when the active network has cellular
                // or Wi-Fi transport. Without a network, only the lockout code is set on the
                // reader.
                if (activeNetworkCapabilities != null && (activeNetworkCapabilities.HasTransport(TransportType.Cellular) || activeNetworkCapabilities.HasTransport(TransportType.Wifi)))
                {
                    quabeRa.Activities.AlertSentActivity.SendAlertResponse(false, EntryLockoutCode.InformalAccess);
                }
            }
            else if (HomeFragment.doorAction == DoorAction.GrantDuressAccess) // this is done for Duress access when presence reader is tapped
            {
                CurrentReader.EntryLockoutCode = EntryLockoutCode.Duress;
                SimpleStorage.SetContext(Android.App.Application.Context);
                SimpleStorage.EditGroup("MkMobileStorage").Put("IsLockOutBegin", true);
            }
            else if (HomeFragment.doorAction == DoorAction.LockDown) //this is done for Lockout access when presence reader is tapped
            {
                CurrentReader.EntryLockoutCode = EntryLockoutCode.Lockout;
            }
            CurrentReader.NotifyDoorOpen = DoorAction.Contact_ServerCall;
            SimpleStorage.SetContext(Android.App.Application.Context);
            // Falls back to 3 when no sequence number has been stored.
            int sequenceNumber = SimpleStorage.EditGroup("MkMobileStorage").Get<int>("SequenceNumber", 3);
            CurrentReader.SequenceNumber = sequenceNumber;
            AlertSentActivity.DismissProgressDialog(CurrentReader.Description);
            ActionRssi = rssi;
            DroidBleManager.Current.ConnectToDevice(e.Device, CurrentReader);
        }

        /// <summary>
        /// Runs one discovered device through an ordered series of filters. The checks cover the
        /// whitelist, RSSI sign, service UUID, beacon handling, reader id, whitelist membership,
        /// the pending alert, the weak-signal cut-off, the door-wait window and the presence
        /// threshold. Only readings that pass every check reach ProcessDoor or
        /// ProcessAppTapwithNotificationDoor, and each early return leaves at most a carousel
        /// update behind.
        /// </summary>
        private static void DoorFunction(DeviceDiscoveredEventArgs e)
        {
            alraVo.Common.ScanRecord scanRecord = e.ScanRecordDetails;

            DroidUtilities.LogAnalytics(DroidLogMethod.DOORFUNCTION,  string.Format(DroidLogMessages.PROCESSINGDEVICE, e.Rssi, scanRecord.ReaderId), LogType.Info);
            // Without a whitelist nothing can match, so both timers are disarmed and scanning
            // stays stopped until something re-arms it.
            if (CustomReaderWhiteList == null)
            {
                DroidUtilities.LogAnalytics(DroidLogMethod.DOORFUNCTION,  DroidLogMessages.WHITELISTNULL, LogType.Info);
                SetScanTimer(Timeout.Infinite, Timeout.Infinite);
                SetDoorTimer(Timeout.Infinite, Timeout.Infinite);
                return;
            }
            // RSSI values of zero or above are rejected before any state changes.
            if (e.Rssi >= 0)
            {
                return;
            }
            // Applies the service UUID allow-list only when it is non-empty. A beacon carrying the
            // fixed proximity UUID constant gets through despite a foreign service UUID.
            if (ServiceUUIDs != null && ServiceUUIDs.Count() > 0 && !ServiceUUIDs.Contains(scanRecord.ServiceUUID, StringComparer.InvariantCultureIgnoreCase))
            {
                if (e.iBeaconData?.IsBeacon == true && e.iBeaconData.ProximityUUID?.Equals(Constants.FeasyBeaconProximityUUID, StringComparison.OrdinalIgnoreCase) == true)
                {
                    DroidUtilities.LogAnalytics(DroidLogMethod.DOORFUNCTION, DroidLogMessages.FEASYBEACON, LogType.Info);
                }
                else
                {
                    DroidUtilities.LogAnalytics(DroidLogMethod.DOORFUNCTION, string.Format(DroidLogMessages.UUIDNOTRECOGNISE, scanRecord.ReaderId), LogType.Info);
                    return;
                }
            }
            else
            {
                DroidUtilities.LogAnalytics(DroidLogMethod.DOORFUNCTION, DroidLogMessages.IKNOWUUID, LogType.Info);
            }

            // With an emergency running or the app in the foreground, every beacon is processed.
            // Otherwise only beacons with the fixed proximity UUID are processed. Beacons also
            // continue to the reader checks below, and the ReaderId test ends processing for those
            // that carry none.
            if (isEMCInitiated || IsScreenOn)
            {
                if (e.iBeaconData?.IsBeacon == true) //to check this device is beacon or not 
                {
                    processiBeacons(e);
                }
                else
                {
                    processEddyStone(e);
                }
            }
            else if (e.iBeaconData?.IsBeacon == true && e.iBeaconData?.ProximityUUID?.Equals(Constants.FeasyBeaconProximityUUID, StringComparison.OrdinalIgnoreCase) == true)
            {
                LastReadTime = DateTime.Now;
                processiBeacons(e);
            }
            if (scanRecord.ReaderId <= 0)
            {
                DroidUtilities.LogAnalytics(DroidLogMethod.DOORFUNCTION,  string.Format(DroidLogMessages.NOTAVALIDREADER, scanRecord.ReaderId), LogType.Info);
                return;
            }
            // The first whitelist entry with this ReaderId is used. Any later duplicate is
            // ignored.
            BleReaderDetails readerDetails = CustomReaderWhiteList.Where(x => x.ReaderId == scanRecord.ReaderId).FirstOrDefault();
            if (readerDetails == null)
            {
                DroidUtilities.LogAnalytics(DroidLogMethod.DOORFUNCTION,  string.Format(DroidLogMessages.READERNOTINMYWHITELIST, scanRecord.ReaderId), LogType.Info);
                return;
            }
            
                LastReadTime = DateTime.Now;
                // Hallway readers of either type also refresh LastSmartElevatorReadTime.
                if (readerDetails.IsDDHallwayReader || readerDetails.IsTypeCIHallwayReader)
                {
                    LastSmartElevatorReadTime = DateTime.Now;
                }
            LastFoundReader = readerDetails;
            DroidUtilities.LogAnalytics(DroidLogMethod.DOORFUNCTION,  string.Format(DroidLogMessages.READERISINMYWHITELIST, readerDetails.Description, readerDetails.Description), LogType.Info);
            // Clears the geofence hold, so the stillness stop in ScanTimerTick can apply again.
            FirstGeoFenceEntryAt = DateTime.MinValue;
            // A pending user alert takes priority over every door action and goes to the first
            // whitelisted reader read.
            if (HomeFragment.IsAlertSend)
            {
                DroidUtilities.LogAnalytics(DroidLogMethod.DOORFUNCTION,  DroidLogMessages.ALERTINITIATEDBYUSER, LogType.Info);
                SendAlert(readerDetails, e.Rssi, e);
                return;
            }
            SimpleStorage.SetContext(Android.App.Application.Context);
            if (isEMCInitiated || IsScreenOn) //check emergency application/app is open in foreground and adding all the reader to the emergency beacon detail list
            {
                AddReaderInPresenceList(readerDetails);
            }
            readerDetails.LastDiscovered = DateTime.Now;
            // Readings weaker than -90 dBm only refresh the carousel tile and never lead to a door
            // action.
            if (e.Rssi < -90)
            {
                DroidUtilities.LogAnalytics(DroidLogMethod.DOORFUNCTION, string.Format(DroidLogMessages.RSSILESSTHAN90, scanRecord.ReaderId), LogType.Info);

                UpdateCarouselList(readerDetails, e.Rssi, scanRecord.EPAckFlag);
                return;
            }
            // A door opened less than DoorWaitTime seconds ago is only shown in the carousel,
            // unless CheckEPFlag allows a retry. For example, with DoorWaitTime 7, a reading 5 s
            // after the open is skipped. The EP failure counter is reset here. For LEQ readers the
            // tile persists only if the user tapped to open, and for other readers it always may.
            if (readerDetails.DoorOpenTime.AddSeconds(Constants.DoorWaitTime) >= DateTime.Now && !CheckEPFlag(scanRecord, readerDetails))
            {
                readerDetails.EPAckFailedCounter = 0;
                DroidUtilities.LogAnalytics(DroidLogMethod.DOORFUNCTION,  string.Format (DroidLogMessages.OPENDTHISDOORINLAST,(BuildNumber > BuildVersionCodes.M ? Constants.DoorWaitTime : 4).ToString(), scanRecord.ReaderId), LogType.Info);
                UpdateCarouselList(readerDetails, e.Rssi, scanRecord.EPAckFlag, ReaderLEQ(readerDetails.ReaderType) ? readerDetails.ITappedToOpen : true);
                return;
            }
            // Outside the wait window, a persisted tile is released so that it can follow the live
            // RSSI again.
            if (readerDetails.PersistTile)
            {
                readerDetails.PersistTile = false;
            }
            // Thresholds are recalculated on every reading, because call state, pocket state and
            // preferences can change between readings.
            ResetRssiAsPerSettings(readerDetails, scanRecord);
            // Compares against the recalculated presence threshold, so readers below it leave no
            // carousel entry either.
            if (e.Rssi < readerDetails.DbmChangedPresenceRssi)
            {
                // if less than the presence rssi donot act of this reader
                DroidUtilities.LogAnalytics(DroidLogMethod.DOORFUNCTION,  string.Format(DroidLogMessages.RSSIISLESSTHANPRESENCE, scanRecord.ReaderId), LogType.Info);
                return;
            }
            DroidElevatorHelper.GetElevatorReaderDetails(readerDetails);
            var modeOfOperation = readerDetails.ModeOfOperation;
            // App-to-open readers take the VKK path, and all other readers are checked for garage
            // type.
            if (modeOfOperation == DoorModeOfOperation.AppToOpenDoor)
            {
                readerDetails.isVkkReader = true;
            }
            else
            {
                garageReaderflag = DroidUtilities.GarageReader(readerDetails);
            }
            readerDetails.ReaderMacAddress = e.Device.Address;
            var rssiState = GetRSSIStatus(e.Rssi, readerDetails);
            // Circuit breaker: once intent starts pass Constants.CircuitBreakForIntentGiven, the
            // intent, the tap flag and the stored tile selection are cleared.
            if (readerDetails.IntentStartedCounter > Constants.CircuitBreakForIntentGiven)
            {
                readerDetails.IsIntentGiven = false;
                readerDetails.IntentStartedCounter = 0;
                SimpleStorage.EditGroup("MkMobileStorage").Put("SelectedReaderId", 0);
                readerDetails.ITappedToOpen = false;
                DroidUtilities.LogAnalytics(DroidLogMethod.DOORFUNCTION,  $"currentReader.IntentStartedCounter   " + readerDetails.IntentStartedCounter.ToString(), LogType.Info);
            }
            readerDetails.NotifyDoorOpen = DroidUtilities.ReaderFlagLogic(readerDetails, scanRecord, rssiState);
            DroidUtilities.LogAnalytics(DroidLogMethod.DOORFUNCTION,  readerDetails.NotifyDoorOpen.ToString(), LogType.Info);
            // An EP acknowledgement or a presence-write decision moves the reader off the VKK path
            // for this reading.
            if (scanRecord.EPAckFlag || readerDetails.NotifyDoorOpen == DoorAction.SendPresenceWrite)
            {
                DroidUtilities.LogAnalytics(DroidLogMethod.DOORFUNCTION,  string.Format(DroidLogMessages.EPACK, scanRecord.EPAckFlag, readerDetails.NotifyDoorOpen), LogType.Info);
                readerDetails.isVkkReader = false;
            }
            if (!readerDetails.isVkkReader)
            {
                // For non-LEQ readers, a presence write waits until VerifyPresence allows it, and
                // meanwhile the reader only appears in the carousel.
                if (!ReaderLEQ(readerDetails.ReaderType) && readerDetails.NotifyDoorOpen == DoorAction.SendPresenceWrite && !VerifyPresence(readerDetails))
                {
                    UpdateCarouselList(readerDetails, e.Rssi, scanRecord.EPAckFlag);
                    DroidUtilities.LogAnalytics(DroidLogMethod.DOORFUNCTION,  DroidLogMessages.DPSHIGH, LogType.Info);
                    return;
                }
                // Full access is acted on only for assigned readers, unless the config type is an
                // overlay. Unassigned readers only appear in the carousel.
                if (readerDetails.NotifyDoorOpen == DoorAction.GrantFullAccess && !readerDetails.IsAssigned && !CommonHelper.IsConfigReaderTypeOverlay(readerDetails.ConfigType))
                {
                    UpdateCarouselList(readerDetails, e.Rssi, scanRecord.EPAckFlag);
                    DroidUtilities.LogAnalytics(DroidLogMethod.DOORFUNCTION,  DroidLogMessages.NOTASSIGNED, LogType.Info);
                    return;
                }
            }
            else
            {
                // VKK readers likewise require assignment or an overlay config type.
                if (!readerDetails.IsAssigned && !CommonHelper.IsConfigReaderTypeOverlay(readerDetails.ConfigType))
                {
                    DroidUtilities.LogAnalytics(DroidLogMethod.DOORFUNCTION,  DroidLogMessages.NOTASSIGNED3, LogType.Info);
                    UpdateCarouselList(readerDetails, e.Rssi, scanRecord.EPAckFlag);
                    return;
                }
            }

            readerDetails.CurrentRssi = e.Rssi;
            UpdateCarouselList(readerDetails, e.Rssi, scanRecord.EPAckFlag);
            if (showLogs)
            {
                // This overwrites Description on the shared whitelist entry, so the diagnostic
                // text stays until the reader data is loaded again.
                readerDetails.Description = String.Format(DroidLogMessages.DATA, e.Rssi, scanRecord.TxPower, DeviceCalibration, readerDetails.DbmChangedPresenceRssi, readerDetails.DbmChangedFastScanRssi, readerDetails.DbmChangedActionRssi);
            }
            DroidUtilities.LogAnalytics(DroidLogMethod.DOORFUNCTION,  String.Format(DroidLogMessages.DATA, e.Rssi, scanRecord.TxPower, DeviceCalibration, readerDetails.DbmChangedPresenceRssi, readerDetails.DbmChangedFastScanRssi, readerDetails.DbmChangedActionRssi), LogType.Info);
            // A tile tap stored as SelectedReaderId opens that reader at once, in any zone from
            // presence upward. The selection is then cleared so it fires once. Taps are honoured
            // only while a scanning screen is in front or the widget is enabled.
            if (IsContinueScanning || IsAppWidgetEnabled)
            {
                var selectedReaderId = SimpleStorage.EditGroup("MkMobileStorage").Get<int>("SelectedReaderId", 0);
                if (readerDetails.ReaderId == selectedReaderId)
                {
                    DroidUtilities.LogAnalytics(DroidLogMethod.DOORFUNCTION,  string.Format(DroidLogMessages.READERCLICKED, readerDetails.Description), LogType.Info);
                    readerDetails.isVkkGiven = false;
                    readerDetails.IsIntentGiven = true;
                    readerDetails.ITappedToOpen = true;
                    WriteCredentials(readerDetails, e, scanRecord);
                    SimpleStorage.EditGroup("MkMobileStorage").Put("SelectedReaderId", 0);
                    return;
                }
            }

            // While a reader's elevator flag is set, only a SureShot reading acts on it.
            // ResetElevatorFlag clears the flag after 30 s without reads.
            if (readerDetails.ElevatorReaderFlag && rssiState != RSSIStatus.SureShot)
            {
                DroidUtilities.LogAnalytics(DroidLogMethod.DOORFUNCTION,  string.Format(DroidLogMessages.ELEVATORFLAG, readerDetails.Description), LogType.Info);
                return;
            }
            // Non-KPK readers in informal, duress or lockdown mode stop here. They act only
            // through the SendAlert path above.
            if (!readerDetails.IsKPKReader)
            {
                if (modeOfOperation == DoorModeOfOperation.TapAndGetInformalAccess || modeOfOperation == DoorModeOfOperation.TapToProvideDuressAccess || modeOfOperation == DoorModeOfOperation.TapToLockDownTheFacility)
                {
                    DroidUtilities.LogAnalytics(DroidLogMethod.DOORFUNCTION,  string.Format(DroidLogMessages.MODEOFOPERATION, readerDetails.Description, modeOfOperation.ToString()), LogType.Info);
                    return;
                }
            }
            // KPK readers get a gate notification, and all other readers get a direct connection.
            if (readerDetails.IsKPKReader)
            {
                ProcessAppTapwithNotificationDoor(e, scanRecord, readerDetails, rssiState);
            }else{
                ProcessDoor(e, scanRecord, readerDetails, rssiState);
            }
        }
        /// <summary>
        /// Runs on the thread pool. ScanEddystone classifies the frame. An accessible beacon
        /// refreshes the read times, marks a beacon present and joins the EMC list. Any other
        /// result, apart from an explicit no-access, clears IsBeaconPresent once 2 s pass after the
        /// last accepted beacon.
        /// </summary>
        private static void processEddyStone(DeviceDiscoveredEventArgs e)
        {
            Task.Factory.StartNew(() =>
            {
                try
                {
                    BeaconDetails beaconDetails;
                    DroidUtilities.BeaconType type = DroidUtilities.ScanEddystone(e.ScanRecord, e.Rssi,out beaconDetails);
                    if (type == DroidUtilities.BeaconType.DontHaveAccess)
                    {
                        DroidUtilities.LogAnalytics(DroidLogMethod.DOORFUNCTION,  DroidLogMessages.EDDYSTONEDONTACCESS, LogType.Info);
                    }
                    else if (type == DroidUtilities.BeaconType.HaveAccess)
                    {
                        DroidUtilities.LogAnalytics(DroidLogMethod.DOORFUNCTION,  DroidLogMessages.EDDYSTONEACCESS, LogType.Info);
                        LastReadTime = DateTime.Now;
                        AlertTime = DateTime.Now;
                        IsBeaconPresent = true;
                        AddBeaconInPresenceList(beaconDetails);
                    }
                    else if (AlertTime.AddSeconds(2) < DateTime.Now)
                    {
                        IsBeaconPresent = false;
                    }
                }
                catch (Exception ex)
                {
                    DroidUtilities.LogAnalytics(DroidLogMethod.DOORFUNCTION,  ex.Message, LogType.Exception);
                }
            });
        }

        /// <summary>
        /// Builds VObjectID from Major and Minor and looks it up in AuthorizedBeacons. Unknown
        /// beacons are logged and dropped. Known ones always mark a beacon present and join the EMC
        /// list. Only readings of -71 dBm or stronger with the fixed proximity UUID update the
        /// floor, broadcast the details and drive the elevator destination and notification.
        /// </summary>
        private static void processiBeacons(DeviceDiscoveredEventArgs e)
        {
            try
            {
                DroidUtilities.LogAnalytics(DroidLogMethod.DOORFUNCTION, string.Format(DroidLogMessages.PROCESSINGiBEACON, e.Rssi, e.iBeaconData.Major, e.iBeaconData.Minor), LogType.Info);
                if (e.iBeaconData == null)
                    return;
                ushort.TryParse(e.iBeaconData.Major.ToString(), out var major);
                ushort.TryParse(e.iBeaconData.Minor.ToString(), out var minor);
                // Major fills the high 16 bits and Minor the low 16 bits. For example, Major 3 and
                // Minor 5 give 3 * 65536 + 5 = 196613.
                uint vObjectId = ((uint)major << 16 | (uint)minor);
                var beaconDescription = AuthorizedBeacons?.Find(x => x.VObjectID == vObjectId);
                if (beaconDescription == null)
                {
                    DroidUtilities.LogAnalytics(DroidLogMethod.DOORFUNCTION,  $"No Beacon Details found with major : {major}  minor {minor} and vObject id", LogType.Info);
                    return;
                }

                if (beaconDescription != null)
                {
                    if (DroidiBeaconDataBroadcasterIntent == null)
                    {
                        DroidiBeaconDataBroadcasterIntent = new Intent(iBeaconDataBroadcast);
                    }
                    Bundle bdData = new Bundle();
                    var beaconData = new BeaconDetails
                    {
                        DateTime = DateTime.Now,
                        BeaconDescription = beaconDescription,
                        Major = major,
                        Minor = minor,
                        RSSIValue = e.Rssi,
                    };
                    // -71 dBm or stronger also counts as a smart-elevator read, whatever the UUID.
                    if (e.Rssi >= -71)
                    {
                        LastSmartElevatorReadTime = DateTime.Now;

                        if (e.iBeaconData?.ProximityUUID?.Equals(Constants.FeasyBeaconProximityUUID, StringComparison.OrdinalIgnoreCase) == true)
                        {
                            LastFloorDiscovered = new LastFloorDiscovered { FloorId = beaconDescription.FloorId, Rssi = e.Rssi, DetectedDateTime = DateTime.Now };
                            // The JSON goes out in the "BeaconDetails" extra on the reused
                            // broadcast intent. PutExtras merges into the existing bundle, so the
                            // key is overwritten on each send.
                            var jsonBeaconData = JsonConvert.SerializeObject(beaconData);
                            bdData.PutString("BeaconDetails", jsonBeaconData);
                            DroidiBeaconDataBroadcasterIntent.PutExtras(bdData);
                            global::Android.App.Application.Context.SendBroadcast(DroidiBeaconDataBroadcasterIntent);
                            DroidElevatorHelper.SendDestinationFloor(beaconData);
                            DroidUtilities.LogAnalytics(nameof(processiBeacons),  jsonBeaconData, LogType.Info);
                            DroidElevatorHelper.ShowNotificationToSetDefaultFloor(beaconData.BeaconDescription);
                        }
                    }
                    AlertTime = DateTime.Now;
                    IsBeaconPresent = true;
                    AddBeaconInPresenceList(beaconData);
                    return;
                }
                if (AlertTime.AddSeconds(2) < DateTime.Now)
                {
                    IsBeaconPresent = false;
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(DroidLogMethod.processiBeacons,  ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Returns true only for non-PKOC readers read between 1.2 s and 3 s after DoorOpenTime,
        /// with no EP acknowledgement in the scan, and with fewer than 2 recorded failures. For
        /// example, a reading 2 s after the open with counter 1 gives true, at 0.5 s it gives
        /// false, and with counter 2 it gives false. DoorFunction uses this to let a retry through
        /// the door-wait window, and the write methods count each retry.
        /// </summary>
        private static bool CheckEPFlag(ScanRecord scanRecord, BleReaderDetails currentReader)
        {
            DroidUtilities.LogAnalytics("CheckEPFlag", !currentReader.IsPKOCReader ? "Considering EP Flag" : "Ignoring EP Flag", LogType.Info);
            if (!currentReader.IsPKOCReader)
            {
                if (currentReader.DoorOpenTime.AddMilliseconds(1200) <= DateTime.Now)
                    if (currentReader.DoorOpenTime.AddSeconds(3) > DateTime.Now && !scanRecord.EPAckFlag)
                    {
                        return currentReader.EPAckFailedCounter < 2;
                    }
            }
            return false;
        }

        /// <summary>
        /// For KPK readers, close zones show or refresh the gate notification instead of
        /// connecting. FastScan also shows it, and Presence only updates the carousel. Stale gate
        /// notifications are cancelled after every reading.
        /// </summary>
        private static void ProcessAppTapwithNotificationDoor(DeviceDiscoveredEventArgs e, ScanRecord scanRecord, BleReaderDetails currentReader, RSSIStatus rssiState)
        {
            DroidUtilities.LogAnalytics(DroidLogMethod.PROCESSDOOR, string.Format(DroidLogMessages.INZONE, rssiState.ToString(), rssiState == RSSIStatus.Presence ? "no action" : string.Empty, scanRecord.ReaderId), LogType.Info);

            switch (rssiState)
            {
                case RSSIStatus.SureShot:
                    // On devices whose model matches the fixed name, a SureShot reading after more
                    // than 1 s without an action reading is ignored, but it stamps
                    // LastActionRssiAt. A second reading within 1 s then acts. For example,
                    // readings at t=0 and t=0.4 s show the notification only at 0.4 s.
                    if (Build.Model.Equals("pixel", StringComparison.OrdinalIgnoreCase) && (currentReader.LastActionRssiAt.AddMilliseconds(1000) < DateTime.Now))
                    {
                        DroidUtilities.LogAnalytics(DroidLogMethod.PROCESSDOOR, DroidLogMessages.NOACTION, LogType.Info);
                    }
                    else
                    {
                        ShowLocalNotification(currentReader);
                    }
                    currentReader.LastActionRssiAt = DateTime.Now;
                    break;

                case RSSIStatus.Action:
                    currentReader.LastActionRssiAt = DateTime.Now;
                    if (Build.Model.Equals("pixel", StringComparison.OrdinalIgnoreCase) && (currentReader.LastActionRssiAt.AddMilliseconds(1000) < DateTime.Now))
                    {
                        DroidUtilities.LogAnalytics(DroidLogMethod.PROCESSDOOR, DroidLogMessages.NOACTION, LogType.Info);
                    }
                    else
                    {
                        ShowLocalNotification(currentReader);
                    }
                    currentReader.LastActionRssiAt = DateTime.Now;
                    break;
                case RSSIStatus.FastScan:
                    // The zone is stored on the reader, so the carousel keeps showing FastScan for
                    // it.
                    currentReader.ReaderZone = ReaderZone.FastScan;
                    if(currentReader.IsKPKReader)
                    ShowLocalNotification(currentReader);
                    break;
                case RSSIStatus.Presence:
                    currentReader.ReaderZone = ReaderZone.Presence;
                    UpdateCarouselList(currentReader, e.Rssi, scanRecord.EPAckFlag);
                    break;
            }
            CancelKPKNotification(rssiState);
        }
        /// <summary>
        /// Maps the zone to an action for non-KPK readers. SureShot and Action write credentials.
        /// FastScan writes presence for VKK and LEQ readers. Presence only updates the carousel.
        /// Stale gate notifications are cancelled after every reading.
        /// </summary>
        private static void ProcessDoor(DeviceDiscoveredEventArgs e, ScanRecord scanRecord, BleReaderDetails currentReader, RSSIStatus rssiState)
        {
            DroidUtilities.LogAnalytics(DroidLogMethod.PROCESSDOOR, string.Format(DroidLogMessages.INZONE, rssiState.ToString(), rssiState == RSSIStatus.Presence ? "no action" : string.Empty, scanRecord.ReaderId), LogType.Info);
            switch (rssiState)
            {
                case RSSIStatus.SureShot:
                    // A VKK reader due for a presence write is skipped within DoorWaitTime seconds
                    // of its last presence write.
                    if (currentReader.isVkkReader && currentReader.NotifyDoorOpen == DoorAction.SendPresenceWrite)
                    {
                        currentReader.isVkkGiven = false;
                        if (currentReader.PresenceWriteTime.AddSeconds(Constants.DoorWaitTime) > DateTime.Now)
                        {
                            return;
                        }
                    }
                    // A SureShot reading ends any pending VKK wait and marks the door as opened by
                    // the user. This affects the persisted tile in DoorFunction.
                    isVkkGiven = false;
                    StartLookingForVKK = false;
                    currentReader.ITappedToOpen = true;
                    // Same two-reading confirmation as in ProcessAppTapwithNotificationDoor for
                    // devices whose model matches the fixed name.
                    if (Build.Model.Equals("pixel", StringComparison.OrdinalIgnoreCase) && (currentReader.LastActionRssiAt.AddMilliseconds(1000) < DateTime.Now))
                    {
                        DroidUtilities.LogAnalytics(DroidLogMethod.PROCESSDOOR, DroidLogMessages.NOACTION, LogType.Info);
                    }
                    else
                    {
                        WriteCredentials(currentReader, e, scanRecord);
                    }
                    currentReader.LastActionRssiAt = DateTime.Now;
                    break;
                case RSSIStatus.Action:
                    isVkkReader = false;
                    StartLookingForVKK = false;
                    if (Build.Model.Equals("pixel", StringComparison.OrdinalIgnoreCase) && (currentReader.LastActionRssiAt.AddMilliseconds(1000) < DateTime.Now))
                    {
                        DroidUtilities.LogAnalytics(DroidLogMethod.PROCESSDOOR, DroidLogMessages.NOACTION, LogType.Info);
                    }
                    else
                    {
                        WriteCredentials(currentReader, e, scanRecord);
                    }
                    currentReader.LastActionRssiAt = DateTime.Now;
                    break;
                case RSSIStatus.FastScan:
                    currentReader.ReaderZone = ReaderZone.FastScan;
                    // VKK readers rewrite presence on a 5 s rhythm. With the global VKK flag set
                    // and the last write less than 5 s ago, the reader is marked as given and
                    // written again. Once 5 s have passed, the flag is reset and it is written
                    // again. A write exactly 5 s old matches neither branch.
                    if (currentReader.isVkkReader)
                    {
                        isVkkReader = true;
                        if (currentReader.PresenceWriteTime.AddSeconds(5) > DateTime.Now && isVkkGiven)
                        {
                            currentReader.isVkkGiven = true;
                            WritePresence(currentReader, e, scanRecord);
                        }
                        else if (currentReader.PresenceWriteTime.AddSeconds(5) < DateTime.Now)
                        {
                            isVkkGiven = false;
                            WritePresence(currentReader, e, scanRecord);
                        }
                    }
                    else if (ReaderLEQ(currentReader.ReaderType))
                    {
                        DroidUtilities.LogAnalytics(DroidLogMethod.PROCESSDOOR, string.Format(DroidLogMessages.LEQPRESENCE, scanRecord.ReaderId), LogType.Info);
                        WritePresence(currentReader, e, scanRecord);
                    }
                    break;
                case RSSIStatus.Presence:
                    currentReader.ReaderZone = ReaderZone.Presence;
                    UpdateCarouselList(currentReader, e.Rssi, scanRecord.EPAckFlag);
                    break;
            }
            CancelKPKNotification(rssiState);
        }

        /// <summary>
        /// Compares against thresholds calculated by ResetRssiAsPerSettings, from strongest to
        /// weakest. For example, with action -60, fast scan -75 and presence -85, a reading of -65
        /// gives FastScan, -80 gives Presence and -90 gives None. SureShot needs at least
        /// Constants.SureShotRSSIDiff above the action threshold.
        /// </summary>
        private static RSSIStatus GetRSSIStatus(int rssi, BleReaderDetails currentReader)
        {
            if (rssi >= currentReader.DbmChangedActionRssi + Constants.SureShotRSSIDiff)
            {
                return RSSIStatus.SureShot;
            }
            else if (rssi >= currentReader.DbmChangedActionRssi)
            {
                return RSSIStatus.Action;
            }
            else if (rssi >= currentReader.DbmChangedFastScanRssi)
            {
                return RSSIStatus.FastScan;
            }
            else if (rssi >= currentReader.DbmChangedPresenceRssi && rssi <= currentReader.DbmChangedFastScanRssi)
            {
                return RSSIStatus.Presence;
            }
            return RSSIStatus.None;
        }

        /// <summary>
        /// One notification per reader, keyed by ReaderId. If one is already showing, only
        /// KPKNotifyAT is refreshed, which restarts the 6 s cancel window in CancelKPKNotification.
        /// The notification is ongoing with one "Open Gate" action.
        /// </summary>
        private static void ShowLocalNotification(BleReaderDetails currentReader)
        {
            if (currentReader.KPKNotifyAT != DateTime.MinValue)
            {
                currentReader.KPKNotifyAT = DateTime.Now;
                return;
            }
            var actionList = new List<AndroidX.Core.App.NotificationCompat.Action>();
            actionList.Add(BuildOpenKPKLockAction(currentReader.ReaderId));

            NotificationEntity notify = new NotificationEntity
            {
                Id = currentReader.ReaderId,
                ContentTitle = EnterpriseHelper.GetTextForCurrentEnterprise(global::Android.App.Application.Context, currentReader.Description),
                ContentText = EnterpriseHelper.GetTextForCurrentEnterprise(global::Android.App.Application.Context, "Swipe and then press “Open Gate” action button"),
                BigText = EnterpriseHelper.GetTextForCurrentEnterprise(global::Android.App.Application.Context, "Swipe and then press “Open Gate” action button"),
                SmallIcon = Resource.Drawable.ic_notification_3,
                ContentIntent = buildIntentToOpenKPKLockAndShowMainActivity(currentReader.ReaderId),
                LockscreenVisibility = NotificationVisibility.Secret,
                Actions = actionList,
                IsOnGoing = true,
                IsAutoCancel = true,
                TickerText = EnterpriseHelper.GetTextForCurrentEnterprise(global::Android.App.Application.Context, DroidLogMessages.KPRUNNING),
                LargeIcon = BitmapFactory.DecodeResource(global::Android.App.Application.Context.Resources, Resource.Drawable.logo),
            };
            NotificationHelper notificationHelper = new NotificationHelper(global::Android.App.Application.Context);
            notificationHelper.ShowNotification(notify);
            currentReader.KPKNotifyAT = DateTime.Now;
        }

        /// <summary>
        /// Cancels the notification of every KPK reader whose KPKNotifyAT was last refreshed more
        /// than 6 s ago, and resets that timestamp so a later reading can show it again. It returns
        /// early when no KPK notification is pending.
        /// </summary>
        private static void CancelKPKNotification(RSSIStatus rssiState)
        {
            if (CustomReaderWhiteList?.Any(x => x.IsKPKReader && x.KPKNotifyAT != DateTime.MinValue) != true)
            {
                return;
            }
            var readers = CustomReaderWhiteList?.Where(x => x.IsKPKReader && x.KPKNotifyAT.AddSeconds(6) < DateTime.Now);
            if (readers == null)
            {
                return;
            }
            foreach (var r in readers)
            {
                r.KPKNotifyAT = DateTime.MinValue;
                new NotificationHelper(global::Android.App.Application.Context).CancelNotification(r.ReaderId);
            }
        }
        /// <summary>
        /// Uses readerId as the request code, so each reader gets its own PendingIntent under
        /// UpdateCurrent instead of overwriting another reader's R_ID extra.
        /// </summary>
        private static PendingIntent buildIntentToOpenKPKLockAndShowMainActivity(int readerId)
        {
            var notificationIntent = new Intent(global::Android.App.Application.Context, typeof(MainActivity));
            notificationIntent.PutExtra("R_ID", readerId.ToString());
            notificationIntent.SetAction("kastlepresence.action.Open_KPKLock");
            notificationIntent.SetFlags(ActivityFlags.SingleTop | ActivityFlags.ClearTask);
            PendingIntent pendingIntent;
            if ((int)Build.VERSION.SdkInt >= 31)
            {
                pendingIntent = PendingIntent.GetActivity(global::Android.App.Application.Context, readerId, notificationIntent, PendingIntentFlags.UpdateCurrent | DroidUtilities.PendingIntentsFlag());
            }
            else
            {
                pendingIntent = PendingIntent.GetActivity(global::Android.App.Application.Context, readerId, notificationIntent, PendingIntentFlags.UpdateCurrent);
            }
            
            return pendingIntent;
        }

        /// <summary>
        /// Returns null if building fails, and the caller adds that null to the action list.
        /// </summary>
        private static AndroidX.Core.App.NotificationCompat.Action BuildOpenKPKLockAction(int readerId)
        {
            try
            {
                var firstKPKServicePendingIntent = kpkDoorHandlerPendingIntent(readerId);

                return new AndroidX.Core.App.NotificationCompat.Action.Builder(Resource.Drawable.common_ic_play_light, "Open Gate", firstKPKServicePendingIntent).Build();
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// Targets KPKDoorHandlerIntentService with the reader id, again using readerId as the
        /// request code to keep the intents distinct per reader.
        /// </summary>
        private static PendingIntent kpkDoorHandlerPendingIntent(int readerId)
        {
            var firstKPKServiceIntent = new Intent(global::Android.App.Application.Context, typeof(KPKDoorHandlerIntentService));
            firstKPKServiceIntent.PutExtra("R_ID", readerId.ToString());
            firstKPKServiceIntent.SetAction("kastlepresence.action.Open_KPKLock");
            PendingIntent pendingIntent;
            if ((int)Build.VERSION.SdkInt >= 31)
            {
                pendingIntent = PendingIntent.GetService(global::Android.App.Application.Context, readerId, firstKPKServiceIntent, PendingIntentFlags.UpdateCurrent | DroidUtilities.PendingIntentsFlag());
            }
            else
            {
                pendingIntent = PendingIntent.GetService(global::Android.App.Application.Context, readerId, firstKPKServiceIntent, PendingIntentFlags.UpdateCurrent);
            }

            return pendingIntent;
        }
        /// <summary>
        /// The retry counting and the RSSI and time stamping run on the thread pool and are not
        /// awaited, so ConnectToDevice is called at once on the calling thread.
        /// </summary>
        private static void WriteCredentials(BleReaderDetails currentReader, DeviceDiscoveredEventArgs e, ScanRecord scanRecord)
        {
            Task.Run(() =>
            {
                try
                {
                    if (CheckEPFlag(scanRecord, currentReader))
                    {
                        DroidUtilities.LogAnalytics(DroidLogMethod.WRITECREDENTIALS, string.Format(DroidLogMessages.OPENEDDOORBEFOREONESEC, scanRecord.ReaderId), LogType.Info);
                        currentReader.EPAckFailedCounter++;
                    }
                    ActionRssi = e.Rssi;
                    currentReader.ActionStartTime = DateTime.Now;
                }
                catch (Exception ex)
                {
                    Android.Util.Log.Debug(DroidLogMethod.GALDARIX,  ex.Message);
                }
            });
            DroidBleManager.Current.ConnectToDevice(e.Device, currentReader);
        }
        /// <summary>
        /// Like WriteCredentials, with two differences. It sets NotifyDoorOpen to full access when
        /// an intent was given and to a presence write otherwise, and it publishes Major and Minor
        /// from the reader's VObjectID. That work is not awaited before ConnectToDevice.
        /// </summary>
        private static void WritePresence(BleReaderDetails reader, DeviceDiscoveredEventArgs e, ScanRecord scanRecord)
        {
            Task.Run(() =>
            {
                try
                {
                    if (CheckEPFlag(scanRecord, reader))
                    {
                        DroidUtilities.LogAnalytics(DroidLogMethod.WRITEPRESENCE, string.Format(DroidLogMessages.OPENEDDOORBEFOREONESEC, scanRecord.ReaderId), LogType.Info);
                        reader.EPAckFailedCounter++;
                    }
                    reader.NotifyDoorOpen = reader.IsIntentGiven ? DoorAction.GrantFullAccess : DoorAction.SendPresenceWrite;
                    ActionRssi = e.Rssi;
                    reader.ActionStartTime = DateTime.Now;
                    if (reader?.VObjectID.HasValue == true)
                    {
                        byte[] bytes = BitConverter.GetBytes((uint)reader.VObjectID.Value);
                        Minor = BitConverter.ToUInt16(bytes, 0);
                        Major = BitConverter.ToUInt16(bytes, 2);
                        RssiValue = ActionRssi;
                    }
                }
                catch (Exception ex)
                {
                    Android.Util.Log.Debug(DroidLogMethod.GALDARIX,  ex.Message);
                }
            });
            DroidBleManager.Current.ConnectToDevice(e.Device, reader);
        }

        /// <summary>
        /// Allows a presence write once Constants.DPSPresenceWaitTime seconds have passed since
        /// this reader's last presence write. When allowed, every other reader's PresenceWriteTime
        /// is reset to MinValue, so they are not held back by older writes.
        /// </summary>
        private static bool VerifyPresence(BleReaderDetails readerDetails)
        {
            if(DateTime.Now > readerDetails.PresenceWriteTime.AddSeconds(Constants.DPSPresenceWaitTime))
            {
                foreach (var reader in CustomReaderWhiteList.Where(reader => reader.ReaderId != readerDetails.ReaderId))
                {
                    reader.PresenceWriteTime = DateTime.MinValue;                     
                }
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// Works out the three thresholds as base value + (TxPower + DeviceCalibration) +
        /// preference factor. The factor comes from the stored reader setting. It is forced to 0
        /// for garage loop readers, reduced by 5 during a call or by 3 in a pocket, and held at -8
        /// or higher below SDK 21. For example, TxPower -59, calibration 0, setting 2 and in a
        /// pocket give -59 and 2 - 3 = -1, so a fast-scan base of -15 becomes -75. The action
        /// threshold also gets ReaderRRR added.
        /// </summary>
        private static void ResetRssiAsPerSettings(BleReaderDetails bleReaderDetails, ScanRecord scanRecord)
        {
            try
            {
                DroidUtilities.LogAnalytics(DroidLogMethod.RESETRSSIASPERSETTINGS,  $"Enter", LogType.Info);
                short calibratedRssi = (short)(scanRecord.TxPower + DeviceCalibration);
                bleReaderDetails.Sensitivity = 0;
                if (bleReaderDetails.Sensitivity == 0)
                {
                    SimpleStorage.SetContext(Android.App.Application.Context);
                    var userPreferences = SimpleStorage.EditGroup("MkMobileStorage").Get<List<AppPreferences>>("UserPreferences", new List<AppPreferences>());
                    var appPreferences = userPreferences.Where(x => x.Id == (int)GlobalPreferences.ReaderSettings)?.FirstOrDefault();
                    var preferenceFactor = appPreferences == null ? 0 : appPreferences.Value;
                    if (garageReaderflag)
                    {
                        if (DroidUtilities.GarageReaderLoopType(bleReaderDetails))
                        {
                            preferenceFactor = 0;
                        }
                    }
                    if (IsPhoneOffhook)
                        preferenceFactor += androidCallFactor;
                    else if (isInPocket && !bleReaderDetails.NCBLEIntentRequired && DeviceCalibration >= -3)
                        preferenceFactor += pocketFactor;
                    if ((int)BuildNumber < 21 && preferenceFactor < androidKitkatMaxFactor)
                        preferenceFactor = androidKitkatMaxFactor;
                    bleReaderDetails.DbmChangedFastScanRssi = (short)(bleReaderDetails.FastScanRssi + calibratedRssi + preferenceFactor);
                    bleReaderDetails.DbmChangedActionRssi = (short)(bleReaderDetails.ActionRssi + calibratedRssi + preferenceFactor);
                    bleReaderDetails.DbmChangedPresenceRssi = (short)(bleReaderDetails.PresenceRssi + calibratedRssi + preferenceFactor);
                    var readerRRR = ReaderRRR(bleReaderDetails.ReaderType, scanRecord.REXFlag);
                    bleReaderDetails.DbmChangedActionRssi += readerRRR;
                    // Used only in the log line. It repeats the pocket condition so the logged
                    // factor matches what was applied.
                    var pocketOrCallFactor = (isInPocket && !bleReaderDetails.NCBLEIntentRequired && !IsPhoneOffhook && DeviceCalibration >= -3) ? pocketFactor : 0;
                    DroidUtilities.LogAnalytics(DroidLogMethod.RESETRSSIASPERSETTINGS, string.Format(DroidLogMessages.FACTORDATA, readerRRR.ToString(), pocketOrCallFactor, (appPreferences == null ? 0 : appPreferences.Value)), LogType.Info);
                }
            }
            catch (Exception ex)
            {
                // A failure leaves the previous thresholds in place and tells the user through a
                // local notification.
                DroidUtilities.ShowLocalNotification(DroidLogMessages.EXCEPTIONINRESETRSSI);
                DroidUtilities.LogAnalytics(DroidLogMethod.RESETRSSIASPERSETTINGS, ex.Message, LogType.Info);
            }
        }

        /// <summary>
        /// Returns 0 for location readers or when the scan's REX flag is off. Otherwise it takes
        /// the RRR bits of the reader type and returns 4 per 512 of that value: 0 gives 0, 512
        /// gives 1, and any other v gives (v - 512) / 512 + 1 in integer division. For example,
        /// 1536 gives 2 + 1 = 3, so the action threshold rises by 12.
        /// </summary>
        private static short ReaderRRR(int readerType, bool rexFlag)
        {
            try
            {
                int readerLocationType = 0;
                if ((readerType & (int)ReaderType.Location) == (int)ReaderType.Location)
                {
                    return 0;
                }
                else if (rexFlag == false)
                {
                    return 0;
                }
                var readerTypeValue = readerType & (int)ReaderType.RRR;
                if (readerTypeValue == 0)
                    readerLocationType = 0;
                else if (readerTypeValue == 512)
                    readerLocationType = 1;
                else
                    readerLocationType = ((readerTypeValue - 512) / 512) + 1;
                return (short)(readerLocationType * 4);
            }
            catch (Exception ex)
            {
                Android.Util.Log.Debug("DroidBleService", "---ReaderRRR---" + ex.Message);
            }
            return 0;
        }

        /// <summary>
        /// True only when all bits of ReaderType.Leq are set in the reader type.
        /// </summary>
        public static bool ReaderLEQ(int readerType)
        {
            return ((readerType & (int)ReaderType.Leq) == (int)ReaderType.Leq);
        }

        /// <summary>
        /// Runs on the thread pool and only while a scanning screen is in front or the widget is
        /// enabled. It sets the reader's zone from the RSSI, or marks it SureShot and persistent
        /// when the user opened the door and the scan carries an EP acknowledgement. It then adds
        /// the shared reader object to the buffer and asks for a broadcast.
        /// </summary>
        public static void UpdateCarouselList(BleReaderDetails readerDetail, int rssi, bool EPAckFlag, bool didIOpenThisDoor = false)
        {
            Task.Factory.StartNew(() =>
            {
                try
                {
                    IsAppWidgetEnabled = SimpleStorage.EditGroup("MkMobileStorage").Get<bool>("IsAppWidgetEnabled", false);
                    if (!IsContinueScanning && !IsAppWidgetEnabled)
                    {
                        return;
                    }
                    readerDetail.CarouselUpdateTime = DateTime.Now;
                    readerDetail.CurrentRssi = rssi;
                    // A reader that has no zone yet starts in Presence.
                    readerDetail.ReaderZone = readerDetail.ReaderZone == ReaderZone.None ? ReaderZone.Presence : readerDetail.ReaderZone;
                    if (didIOpenThisDoor)
                    {
                        if (!readerDetail.PersistTile & EPAckFlag)
                        {
                            readerDetail.PersistTile = true;
                            readerDetail.ReaderZone = ReaderZone.SureShot;
                        }
                    }
                    else if (rssi >= readerDetail.DbmChangedFastScanRssi)
                    {
                        readerDetail.ReaderZone = ReaderZone.FastScan;
                    }
                    else if (rssi < readerDetail.DbmChangedFastScanRssi)
                    {
                        readerDetail.ReaderZone = ReaderZone.Presence;
                    }

                    lock (carousalLocker)
                    {
                        // The same reader can be added several times between broadcasts.
                        // SendReaderData empties the buffer after each send.
                        carouselData.CarouselList.Add(readerDetail);
                    }
                    SendReaderData(false);
                }
                catch (Exception ex)
                {
                    Android.Util.Log.Debug(DroidLogMethod.ERROR,  ex.Message);
                }
            });
        }

        /// <summary>
        /// Runs on the thread pool. The throttle comes first: within the hold time the call returns
        /// without sending or clearing, even when a clear was requested. Otherwise it serializes
        /// and empties the buffer under carousalLocker, then sends the JSON to the UI when a
        /// scanning screen is in front and to the widget when it is enabled.
        /// </summary>
        private static void SendReaderData(bool needToClearList)
        {
            Task.Factory.StartNew(() =>
            {
                try
                {
                    IsAppWidgetEnabled = SimpleStorage.EditGroup("MkMobileStorage").Get<bool>("IsAppWidgetEnabled", false);
                    if (_carouselUpdateTime >= DateTime.Now)
                    {
                        return;
                    }
                    if (!IsContinueScanning && !IsAppWidgetEnabled)
                    {
                        return;
                    }

                    Bundle bdData = new Bundle();
                    lock (carousalLocker)
                    {
                        if (carouselData.CarouselList == null)
                        {
                            carouselData.CarouselList = new List<BleReaderDetails>();
                        }
                        if (needToClearList)
                        {
                            // A clear request empties the buffer before it is serialized, so an
                            // empty list is broadcast.
                            _carouselUpdateTime = DateTime.MinValue;
                            carouselData?.CarouselList.Clear();
                        }
                        var latestReader = carouselData.CarouselList.OrderByDescending(x => x.CurrentRssi).FirstOrDefault();
                        // Holds off the next broadcast for 2 s when the strongest buffered reader
                        // is in FastScan, and for 1 s otherwise. An empty buffer gives 1 s.
                        _carouselUpdateTime = DateTime.Now.AddSeconds(latestReader?.ReaderZone == ReaderZone.FastScan ? 2 : 1);

                        bdData.PutString("ReaderDetails", JsonConvert.SerializeObject(carouselData.CarouselList));
                        carouselData?.CarouselList?.Clear();
                    }
                    if (IsContinueScanning)
                    {
                        if (DroidBleServiceIntent == null)
                        {
                            DroidBleServiceIntent = new Intent(ServiceDataBroadcast);
                        }
                        // PutExtras merges into the reused intent, so the "ReaderDetails" value is
                        // replaced on each send.
                        DroidBleServiceIntent.PutExtras(bdData);
                        global::Android.App.Application.Context.SendBroadcast(DroidBleServiceIntent);
                    }

                    if (IsAppWidgetEnabled)
                    {
                        if (AppWidgetServiceIntent == null)
                        {
                            AppWidgetServiceIntent = new Intent("android.appwidget.action.APPWIDGET_UPDATE");
                        }

                        AppWidgetServiceIntent.PutExtras(bdData);
                        global::Android.App.Application.Context.SendBroadcast(AppWidgetServiceIntent);
                    }
                }
                catch (Exception ex)
                {
                    Android.Util.Log.Debug(DroidLogMethod.ERROR, ex.Message);
                }
            });
        }

        public void OnAccuracyChanged(Sensor sensor, SensorStatus accuracy)
        {
        }

        /// <summary>
        /// Acts only on the change from still to moving. It schedules a scan tick in 10 ms and a
        /// door tick in 200 ms, and does nothing when the scan timer has not been created.
        /// </summary>
        public static void StartServiceOnSensor()
        {
            if (!IsDeviceInMovement)
            {
                IsDeviceInMovement = true;
                if (ScanTimer != null)
                {
                    DroidUtilities.LogAnalytics(DroidLogMethod.STARTSERVICEONSENSOR,  DroidLogMessages.SENSORASKINGFORSTARTSCAN, LogType.Info);
                    SetScanTimer(10, Timeout.Infinite);
                    SetDoorTimer(200, Timeout.Infinite);
                }
            }
        }

        /// <summary>
        /// Each event is handled on the thread pool. Events are ignored while Bluetooth is off.
        /// Light readings set the pocket state. Step and proximity events record movement and
        /// restart scanning. Accelerometer shakes do the same on the device flagged in
        /// initializeService.
        /// </summary>
        public void OnSensorChanged(SensorEvent e)
        {
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                try
                {
                    // Dont proceed if bluetooth is not enabled from Application Settings; If incase user turns off BT from Quick settings then dont do any operation to waste battery
                    if (_bluetoothAdapter != null && !_bluetoothAdapter.IsEnabled)
                    {
                        return;
                    }

                    bool isLowPowerModeEnabled = DroidUtilities.IsLowPowerModeEnabled(global::Android.App.Application.Context);
                    switch (e.Sensor.Type)
                    {
                        case Android.Hardware.SensorType.Light:
                            // On devices whose model contains the fixed name, light readings are
                            // ignored and the pocket state keeps its last value.
                            if (Build.Model.ToLower().Contains("pixel"))
                                return;
                            // More than 1 lux means out of the pocket. Anything at or below that
                            // counts as in a pocket.
                            if (e.Values[0] > 1)
                            {
                                isInPocket = false;
                            }
                            else
                            {
                                isInPocket = true;
                            }
                            break;
                        case Android.Hardware.SensorType.Proximity:
                        case Android.Hardware.SensorType.StepDetector:
                            DroidUtilities.LogAnalytics("OnSensor_Changed",  e.Sensor.Type.ToString(), LogType.Info);
                            lock (sensorLocker)
                            {
                                // If the scan loop has not ticked within scanTime / 1000 + 1
                                // seconds (9 s for an 8000 ms window, 2 s for 1000 ms), the
                                // movement flag is cleared so that StartServiceOnSensor re-arms
                                // the timers.
                                if (lastScanTimerInvoked.AddSeconds(scanTime / TimeFrame + 1) < DateTime.Now)
                                {
                                    IsDeviceInMovement = false;
                                }
                                lastStepDetectedAt = DateTime.Now;
                                // In low-power mode with a dim screen, the step is recorded but
                                // scanning is not started.
                                if (isLowPowerModeEnabled && !IsScreenBright)
                                {
                                    return;
                                }
                                LowPowerModeStartScanTime = DateTime.Now;
                                StartServiceOnSensor();
                            }
                            break;
                        case Android.Hardware.SensorType.Accelerometer:
                            if (!isDeviceS7)
                                return;
                            DateTime currentTime = DateTime.Now;
                            float xAcceleration = e.Values[0];
                            float yAcceleration = e.Values[1];
                            float zAcceleration = e.Values[2];
                            if (!hasUpdated)
                            {
                                hasUpdated = true;
                                lastUpdate = currentTime;
                                last_x = xAcceleration;
                                last_y = yAcceleration;
                                last_z = zAcceleration;
                            }
                            else if ((currentTime - lastUpdate).TotalMilliseconds > ShakeDetectionTimeLapse)
                            {
                                float deltaTime = (float)(currentTime - lastUpdate).TotalMilliseconds;
                                lastUpdate = currentTime;
                                // The shake score is the absolute change in x+y+z divided by the
                                // elapsed milliseconds and multiplied by 10000. For example, a
                                // change of 3 over 150 ms scores 200, which does not pass, while 4
                                // over 150 ms scores about 267 and starts scanning. It is checked
                                // only while the device is not already marked as moving.
                                if ((Math.Abs(xAcceleration + yAcceleration + zAcceleration - last_x - last_y - last_z) / deltaTime) * 10000 > ShakeThreshold && (!IsDeviceInMovement))
                                {
                                    lastStepDetectedAt = DateTime.Now;
                                    StartServiceOnSensor();
                                }
                                last_x = xAcceleration;
                                last_y = yAcceleration;
                                last_z = zAcceleration;
                            }
                            break;
                    }
                }
                catch (Exception ex)
                {
                    DroidUtilities.LogAnalytics("OnSensorChanged",  ex.Message, LogType.Exception);
                }
            });
        }
        /// <summary>
        /// Returning null means clients cannot bind, so the service is used only through start
        /// commands.
        /// </summary>
        public override IBinder OnBind(Intent intent)
        {
            return null;
        }

        /// <summary>
        /// Milliseconds between EMC presence ticks, used both when the writer starts and when each
        /// tick re-arms.
        /// </summary>
        public static int EMCPresenceInterval { get; set; } = 15000;
    }
}
