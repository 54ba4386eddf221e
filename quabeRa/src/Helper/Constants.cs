using System.Collections.Generic;
using alraVo.Common;

namespace quabeRa.Helper
{
    /// <summary>
    /// The app's own constants: storage groups and keys, BLE UUIDs, scan and schedule timings,
    /// push badges and log tags. Storage keys reuse alraVo.Common.StorageConstants where that class
    /// has the same name, so both spellings read the same data.
    /// </summary>
    public static class Constants
    {
        #region Storage groups

        /// <summary>
        /// The storage group the geofence service reads and writes. The keys it reads (cards,
        /// readers, user names) are written to "MkMobileStorage".
        /// </summary>
        public const string StorageName = StorageConstants.MkMobileStorage;

        /// <summary>
        /// The storage group of the DroidUtilities helpers; the token, preferences and entry logs
        /// they read are written to "MkMobileStorage".
        /// </summary>
        public const string GroupName = StorageConstants.MkMobileStorage;

        /// <summary>
        /// The storage group of the push registration and the myGaldarix screen.
        /// </summary>
        public const string STORAGE_GROUP_NAME = StorageConstants.MkMobileStorage;

        #endregion Storage groups

        #region Storage keys

        /// <summary>
        /// Storage key of the alert PIN.
        /// </summary>
        public const string AlertPin = StorageConstants.AlertPin;

        /// <summary>
        /// Storage key of the building locations used for geofences.
        /// </summary>
        public const string BuildingLocations = StorageConstants.BuildingLocations;

        /// <summary>
        /// Storage key of the user's card id.
        /// </summary>
        public const string CardID = StorageConstants.CardID;

        /// <summary>
        /// Storage key of the support e-mail address.
        /// </summary>
        public const string ContactEmailId = StorageConstants.ContactEmailId;

        /// <summary>
        /// Storage key of the support phone number.
        /// </summary>
        public const string ContactPhone = StorageConstants.ContactPhone;

        /// <summary>
        /// Storage key of the current emergency.
        /// </summary>
        public const string EmergencyDetails = StorageConstants.EmergencyDetails;

        /// <summary>
        /// Storage key of the emergency type list.
        /// </summary>
        public const string EmergencyList = StorageConstants.EmergencyList;

        /// <summary>
        /// Storage key of the user's enterprise id.
        /// </summary>
        public const string EnterpriseId = StorageConstants.EnterpriseId;

        /// <summary>
        /// Storage key of the card's external number.
        /// </summary>
        public const string ExternalNumber = StorageConstants.ExternalNumber;

        /// <summary>
        /// Storage key of the entry/exit calls that failed and wait for a retry.
        /// </summary>
        public const string FailedEntryExitLog = StorageConstants.FailedEntryExitLog;

        /// <summary>
        /// Storage key of the Glimpse readers.
        /// </summary>
        public const string GlimpseReaders = StorageConstants.GlimpseReaders;

        /// <summary>
        /// Storage key of the forgot-PIN flag.
        /// </summary>
        public const string IsForgotPin = StorageConstants.IsForgotPin;

        /// <summary>
        /// Storage key of the flag set once the user is registered with the alert app.
        /// </summary>
        public const string IsGaldarixAlertRegistered = StorageConstants.IsGaldarixAlertRegistered;

        /// <summary>
        /// Storage key of the incident-commander flag.
        /// </summary>
        public const string IsIC = StorageConstants.IsIC;

        /// <summary>
        /// Storage key of the registered flag.
        /// </summary>
        public const string IsRegistered = StorageConstants.IsRegistered;

        /// <summary>
        /// Storage key of the flag set while a new PIN must be set after a forgotten one.
        /// </summary>
        public const string IsSetNewForgotPin = StorageConstants.IsSetNewForgotPin;

        /// <summary>
        /// Storage key of the live-updates (two-way communication) permission.
        /// </summary>
        public const string IsTwoWayCommunication = StorageConstants.IsTwoWayCommunication;

        /// <summary>
        /// Storage key of the validated flag.
        /// </summary>
        public const string IsValidated = StorageConstants.IsValidated;

        /// <summary>
        /// Storage key of the last door opened; the same key as StorageConstants.LastOpenReader.
        /// </summary>
        public const string LastOpenDoor = StorageConstants.LastOpenReader;

        /// <summary>
        /// Storage key of the flag that asks for the public key to be uploaded again.
        /// </summary>
        public const string NeeToUpdatePK = StorageConstants.NeeToUpdatePK;

        /// <summary>
        /// Storage key of the push registration token.
        /// </summary>
        public const string PROPERTYNAME_DeviceRegistrationID = StorageConstants.DeviceRegistrationID;

        /// <summary>
        /// Storage key of the flag set once the app PIN is created.
        /// </summary>
        public const string PROPERTYNAME_IsNewPinSet = StorageConstants.IsNewPinSet;

        /// <summary>
        /// Storage key of the registered flag.
        /// </summary>
        public const string PROPERTYNAME_IsRegistered = StorageConstants.IsRegistered;

        /// <summary>
        /// Storage key of the security token.
        /// </summary>
        public const string SecurityToken = StorageConstants.SecurityToken;

        /// <summary>
        /// Storage key of the feature flags.
        /// </summary>
        public const string SupportedFeatures = StorageConstants.SupportedFeatures;

        /// <summary>
        /// Storage key of the user's first name.
        /// </summary>
        public const string UserFirstName = StorageConstants.UserFirstName;

        /// <summary>
        /// Storage key of the user's last name.
        /// </summary>
        public const string UserLastName = StorageConstants.UserLastName;

        /// <summary>
        /// Storage key of the user's preferences.
        /// </summary>
        public const string UserPreferences = StorageConstants.UserPreferences;

        /// <summary>
        /// Storage key of the user type.
        /// </summary>
        public const string UserType = StorageConstants.UserType;

        #endregion Storage keys

        #region Formats and names

        /// <summary>
        /// Date and time format of stored and logged times; the space separates date and time.
        /// </summary>
        public const string DateFormat = "yyyy-MM-dd HH:mm:ss";

        /// <summary>
        /// Day format used to build job ids.
        /// </summary>
        public const string yyyyMMdd = "yyyyMMdd";

        /// <summary>
        /// Log tag.
        /// </summary>
        public const string Galdarix = "Galdarix";

        /// <summary>
        /// Broadcast action sent when a push notification changes the notification list.
        /// </summary>
        public const string NotificationDataBroadcast = "com.galdarix.notificationDataBroadcast";

        /// <summary>
        /// Text of the access confirmation after the credential is written to a reader.
        /// </summary>
        public const string Characteristicwritten = "Characteristic written";

        #endregion Formats and names

        #region BLE

        /// <summary>
        /// The reader's write characteristic, which takes the credential.
        /// </summary>
        public const string CredentialCharacteristicUuid = "fe278a85-89ae-191f-5dde-841202693835";

        /// <summary>
        /// Proximity UUID of presence iBeacons. Upper case with dashes, because it is compared
        /// case-sensitively with the UUID parsed from the advertisement. (The app's own value.)
        /// </summary>
        public const string PresenceBeaconUUID = "C4EE53F8-8B10-4DAB-B525-83C1D761218B";

        /// <summary>
        /// Service UUID of wired presence beacons, scanned for beside the readers' UUIDs. (The
        /// app's own value.)
        /// </summary>
        public const string WiredPresenceBeaconUUID = "2298398D-6BDD-4C9F-B46B-AD41C2A4520E";

        /// <summary>
        /// Service UUID of the phone-side beacons. (The app's own value.)
        /// </summary>
        public const string DroidBeaconUUID = "C2AEA933-3FE8-4B4A-BCE8-3BDF577F1DE1";

        /// <summary>
        /// Proximity UUID of the elevator (FeasyBeacon) iBeacons; compared ignoring case. (The
        /// app's own value.)
        /// </summary>
        public const string FeasyBeaconProximityUUID = "A53F2BA4-AEFE-4850-B891-0D852009E42F";

        /// <summary>
        /// Seconds during which a reader just opened is not opened again. The BLE service sets 7
        /// on API levels above 23; older ones keep 4, as the service's log says.
        /// </summary>
        public static int DoorWaitTime = 4;

        /// <summary>
        /// Seconds between two presence writes to the same reader (plain value).
        /// </summary>
        public const int DPSPresenceWaitTime = 5;

        /// <summary>
        /// dBm above the action RSSI at which a reading counts as SureShot (plain value).
        /// </summary>
        public const int SureShotRSSIDiff = 10;

        /// <summary>
        /// Tries after which a tap intent on a reader is dropped (plain value).
        /// </summary>
        public const int CircuitBreakForIntentGiven = 3;

        /// <summary>
        /// Milliseconds after which a GATT connection is dropped; the connect timers also run
        /// for 6 s.
        /// </summary>
        public const int GattDisconnectTimeOut = 6000;

        /// <summary>
        /// Milliseconds before the first scan tick.
        /// </summary>
        public const int DefaultScanInterval = 1000;

        /// <summary>
        /// Milliseconds before the next scan or door tick when scanning must resume at once; the
        /// service uses 100 ms for the same purpose.
        /// </summary>
        public const int FastScanInterval = 100;

        /// <summary>
        /// Intent tries per reader id; the map is rebuilt with the reader list.
        /// </summary>
        public static Dictionary<int, int> DicReaderCounter = new Dictionary<int, int>();

        #endregion BLE

        #region Schedule

        /// <summary>
        /// Minutes before the working day's start at which scanning starts ("15-minute margins").
        /// </summary>
        public const int StartTimeMargin = 15;

        /// <summary>
        /// Minutes after the working day's end at which scanning stops ("15-minute margins").
        /// </summary>
        public const int EndTimeMargin = 15;

        /// <summary>
        /// Minutes by which a recent reader read pushes back the scheduled stop ("a margin of 5").
        /// </summary>
        public const int SlideTimeMargin = 5;

        /// <summary>
        /// SlideTimeMargin in milliseconds.
        /// </summary>
        public const int SlideTimeMarginInMillis = SlideTimeMargin * 60 * 1000;

        #endregion Schedule

        #region Emergency and modules

        /// <summary>
        /// Milliseconds the emergency banner stays visible (plain value).
        /// </summary>
        public const int EMCBannerTime = 5000;

        /// <summary>
        /// Module id of the smart elevator subscription (not known from the server notes; a plain
        /// value outside the known questionnaire ids 74, 75 and 77).
        /// </summary>
        public const int SmartElevatorModuleID = 73;

        /// <summary>
        /// The building picked on the cardholder screens; 0 means none.
        /// </summary>
        public static int buildID = 0;

        #endregion Emergency and modules

        /// <summary>
        /// Storage keys read by the geofence service.
        /// </summary>
        public static class CommonConstants
        {
            /// <summary>
            /// Storage key of the reader list.
            /// </summary>
            public const string BleReaderDetailsList = StorageConstants.BleReaderDetailsList;

            /// <summary>
            /// Storage key of the current building id.
            /// </summary>
            public const string BuildingId = StorageConstants.BuildingId;

            /// <summary>
            /// Storage key of the building locations.
            /// </summary>
            public const string BuildingLocations = StorageConstants.BuildingLocations;

            /// <summary>
            /// Storage key of the card id.
            /// </summary>
            public const string CardID = StorageConstants.CardID;

            /// <summary>
            /// Storage key of the default building id.
            /// </summary>
            public const string DefaultBuildingId = StorageConstants.DefaultBuildingId;

            /// <summary>
            /// Storage key of the user's e-mail address.
            /// </summary>
            public const string EmailId = StorageConstants.EmailId;

            /// <summary>
            /// Storage key of the emergency-module flag.
            /// </summary>
            public const string EmcEnabled = StorageConstants.EmcEnabled;

            /// <summary>
            /// Storage key of the building's emergency number.
            /// </summary>
            public const string EmergencyContactNumber = StorageConstants.EmergencyContactNumber;

            /// <summary>
            /// Storage key of the entry/exit log.
            /// </summary>
            public const string EntryExitLog = StorageConstants.EntryExitLog;

            /// <summary>
            /// Storage key of the card's external number.
            /// </summary>
            public const string ExternalNumber = StorageConstants.ExternalNumber;

            /// <summary>
            /// Log tag of geofence events.
            /// </summary>
            public const string Geofence = "Geofence";

            /// <summary>
            /// Storage key of the inside-geofence flag.
            /// </summary>
            public const string InsideGeofence = StorageConstants.InsideGeofence;

            /// <summary>
            /// Storage key of the institution id.
            /// </summary>
            public const string InstId = StorageConstants.InstId;

            /// <summary>
            /// Storage key of the flag set after a building entry was reported.
            /// </summary>
            public const string IsAlreadyEntered = StorageConstants.IsAlreadyEntered;

            /// <summary>
            /// Storage key of the incident-commander flag.
            /// </summary>
            public const string IsIC = StorageConstants.IsIC;

            /// <summary>
            /// Storage key of the instant-alert flag.
            /// </summary>
            public const string IsInstAlertEnabled = StorageConstants.IsInstAlertEnabled;

            /// <summary>
            /// Storage key of the registered flag.
            /// </summary>
            public const string IsRegistered = StorageConstants.IsRegistered;

            /// <summary>
            /// Storage key of the validated flag.
            /// </summary>
            public const string IsValidated = StorageConstants.IsValidated;

            /// <summary>
            /// Provider name of locations built from a building's coordinates (Android's "gps").
            /// </summary>
            public const string LocationGPSProvider = "gps";

            /// <summary>
            /// Storage key of the user's first name.
            /// </summary>
            public const string UserFirstName = StorageConstants.UserFirstName;

            /// <summary>
            /// Storage key of the user's last name.
            /// </summary>
            public const string UserLastName = StorageConstants.UserLastName;

            /// <summary>
            /// Storage key of the virtual card.
            /// </summary>
            public const string VirtualCard = StorageConstants.VirtualCard;
        }

        /// <summary>
        /// The "badge" number of a push message, which decides how it is handled. Badge 10 is a
        /// plain notice and 40 an alert-app registration (both literal in the handler); 13 is
        /// dropped unless the user is an IC, so it is the report that waits for IC approval. The
        /// other numbers are plain values.
        /// </summary>
        public enum NoticationBadge
        {
            /// <summary>Silent: refresh the reader list.</summary>
            ClearingBluetooth = 1,
            /// <summary>Silent: refresh the reader list.</summary>
            ClearingBluetoothUpdated = 2,
            /// <summary>Bluetooth/location reminder; marks the alert app as registered.</summary>
            AlertNotification = 3,
            /// <summary>An alert was cancelled.</summary>
            CancelAlertNotification = 4,
            /// <summary>Alarm panel notice; also refreshes the reader list.</summary>
            AlarmPanelNotification = 5,
            /// <summary>An emergency is live.</summary>
            EmergencyReported = 11,
            /// <summary>The emergency is resolved.</summary>
            EmergencyResolved = 12,
            /// <summary>A report waits for IC approval (IC only).</summary>
            EmergencyReportApproved = 13,
            /// <summary>The report was rejected.</summary>
            EmergencyRejected = 14,
            /// <summary>Asks the user to report a safety status.</summary>
            RespondingToEmergency = 15,
            /// <summary>An incident video is available.</summary>
            RespondingToEmergencyWithVideo = 16
        }

        /// <summary>
        /// Emergency states stored from push messages in EmergencyDetails.EmergencyStatus. The
        /// numbers are those of Galdarix.Ble.DataContracts.EmergencyStatus (Initiated 0, Approved
        /// 2, Rejected 4, Restored 16), which the rest of the app compares the stored value with.
        /// </summary>
        public enum EmergencyStatus
        {
            /// <summary>Waiting for IC approval.</summary>
            ReportApproval = 0,
            /// <summary>Live.</summary>
            Reported = 2,
            /// <summary>Rejected.</summary>
            ReportRejected = 4,
            /// <summary>Resolved.</summary>
            Resolved = 16
        }

        /// <summary>
        /// Ids of stored user preferences (AppPreferences.Id).
        /// </summary>
        public enum PreferenceActions
        {
            /// <summary>Working hours start, minutes after midnight.</summary>
            StartTime = 5,
            /// <summary>Working hours end, minutes after midnight.</summary>
            EndTime = 6,
            /// <summary>Working-day bits.</summary>
            Schedule = 7,
            /// <summary>Scan only while the phone is in use (activate when using this product).</summary>
            DeviceLock = 9,
            /// <summary>Old Bluetooth permissions: scan in the background (plain value).</summary>
            OldBluetoothPermissions = 10
        }

        /// <summary>
        /// Texts logged with entry/exit calls.
        /// </summary>
        public static class Message
        {
            /// <summary>
            /// No network.
            /// </summary>
            public const string NetworkNotAvailable = ConstantMessages.NetworkErr;

            /// <summary>
            /// The service gave no response.
            /// </summary>
            public const string ResponseIsNull = "Response is null";

            /// <summary>
            /// The building exit was reported.
            /// </summary>
            public const string ExitSuccess = "Building exit reported";
        }

        /// <summary>
        /// Log tags of the geofence service.
        /// </summary>
        public static class Event
        {
            /// <summary>
            /// Building entry/exit.
            /// </summary>
            public const string BuildingEntryExit = "BuildingEntryExit";

            /// <summary>
            /// The geofence transition service.
            /// </summary>
            public const string GeofenceTransitionsIntentService = "GeofenceTransitionsIntentService";

            /// <summary>
            /// Saving an entry/exit.
            /// </summary>
            public const string SaveEntryExit = "SaveEntryExit";
        }

        /// <summary>
        /// Navigation icons of the main toolbar (MainActivity.SetIconToolbar).
        /// </summary>
        public enum HamburgerLogo
        {
            /// <summary>The back arrow.</summary>
            BackIcon = 2
        }

        /// <summary>
        /// Font weights used from here; they are the values of quabeRa.Helper.AvenirFontSize.
        /// </summary>
        public static class AvenirFontSize
        {
            /// <summary>
            /// Heavy.
            /// </summary>
            public const quabeRa.Helper.AvenirFontSize Heavy = quabeRa.Helper.AvenirFontSize.Heavy;

            /// <summary>
            /// Medium.
            /// </summary>
            public const quabeRa.Helper.AvenirFontSize Medium = quabeRa.Helper.AvenirFontSize.Medium;
        }
    }
}
