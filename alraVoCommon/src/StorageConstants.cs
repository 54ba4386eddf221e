/*
 * Holds the text keys under which app data is kept in local storage, one public constant per
 * entry. A value written under a member is found again only when the reader uses a member with the
 * same text. Because these are const fields, the compiler copies each text into every assembly
 * that uses it, so a changed value reaches another assembly only when that assembly is rebuilt
 * against this one. Among the members here, equal text appears only in AlraVoStorage and
 * SecuredDataKeyName, which both take MkMobileStorage's value and so name one shared group.
 */
namespace alraVo.Common
{
    /// <summary>
    /// Keys for local storage. The text is the stored key, so renaming a value orphans data already
    /// saved under the old key. Member names and values differ in places; always use the member,
    /// never a typed string.
    /// </summary>
    public static class StorageConstants
    {
        /// <summary>
        /// ActionRssi is one of several separate RSSI entries, along with DefaultRssi,
        /// FastScanRssi, PresenceRssi and RegularRssi further down, so saving one leaves the others
        /// as they were.
        /// </summary>
        public const string ActionRssi = "ActionRssi";
        public const string LastSelectedFloor = "LastSelectedFloor";
        public const string AlertPin = "AlertPin";
        /// <summary>
        /// The lowercase first letter is part of the key text, as it is for questionnaireInDisplay
        /// and isQuestionnaireAgreed below. Renaming any of these members to the usual casing must
        /// leave the string unchanged.
        /// </summary>
        public const string postQuestionnaireResponse = "postQuestionnaireResponse";
        public const string QuestionnaireDetails = "QuestionnaireDetails";
        public const string CameraCustomPopupEnabled = "CameraCustomPopupEnabled";
        public const string ZonesOccupancyList = "ZonesOccupancyList";
        public const string IsTutorialShown = "IsTutorialShown";
        public const string SelectedBuilding = "SelectedBuilding";
        public const string CurrentUIState = "CurrentUIState";
        public const string ZoneDetails = "ZoneDetails";
        /// <summary>
        /// BuildingDetails and BuildingDetailsList are two separate entries that differ only by a
        /// suffix, as are CardDetails and CardDetailsList. Reading the list key where the single
        /// item was saved finds nothing, and the reverse is also true.
        /// </summary>
        public const string BuildingDetailsList = "BuildingDetailsList";
        public const string BuildingDetails = "BuildingDetails";
        public const string FloorDetailsList = "FloorDetailsList";
        public const string questionnaireInDisplay = "questionnaireInDisplay";
        public const string QuestionnaireResponseTime = "QuestionnaireResponseTime";
        public const string UnfavoriteZone = "UnfavoriteZone";
        /// <summary>
        /// AppVersion and InstalledAppVersion further down are separate entries. Writing one does
        /// not update the other.
        /// </summary>
        public const string AppVersion = "AppVersion";
        public const string IsNoneBleEnabled = "IsNoneBleEnabled";
        public const string Covid19Questions = "Covid19Questions";
        public const string isQuestionnaireAgreed = "isQuestionnaireAgreed";
        public const string BeaconDescription = "BeaconDescription";
        public const string BeaconList = "BeaconList";
        public const string BeaconPresenceTime = "BeaconPresenceTime";
        public const string BeaconSequenceNumber = "BeaconSequenceNumber";
        public const string BleReaderDetailsList = "BleReaderDetailsList";
        /// <summary>
        /// CurrentBuildingId, BuildingId, DefaultBuildingId, BuildingIdNearUser and BuildingNumber
        /// are each their own entry. Code that changes the building must write every key it means
        /// to change.
        /// </summary>
        public const string CurrentBuildingId = "CurrentBuildingId";
        public const string BuildingId = "BuildingId";
        public const string CompanyId = "CompanyId";
        public const string BuildingLocations = "BuildingLocations";
        public const string ElevatorDetailsList = "ElevatorDetailsList";
        public const string EncryptionGuidList = "EncryptionGuidList";
        public const string CardDetailsList = "CardDetailsList";
        public const string DefaultFloorsList = "DefaultFloorsList";
        public const string IsSymPark = "IsSymPark";
        public const string ReaderInstSubscriptionList = "ReaderInstSubscriptionList";
        /// <summary>
        /// BuildingNumber and DefaultBuildingNumber are stored apart, just as BuildingId and
        /// DefaultBuildingId are.
        /// </summary>
        public const string BuildingNumber = "BuildingNumber";
        /// <summary>
        /// The key differs from the member name; existing data lives under the key text.
        /// </summary>
        public const string GeofenceAddedAppVersion = "GeofenceAddedVersion";
        public const string SelectedDestinationFloorDetails = "SelectedDestinationFloorDetails";
        public const string GoBackScreenLabel = "GoBackScreenLabel";
        public const string SelectedDestinationFloorCITypeDetails = "SelectedDestinationFloorCITypeDetails";
        public const string SelectedCurrentFloorDetails = "SelectedCurrentFloorDetails";
        public const string CardID = "CardID";
        public const string ContactEmailId = "ContactEmailId";
        public const string ContactPhone = "ContactPhone";
        public const string CurrentEnterprise = "CurrentEnterprise";
        public const string DefaultBuildingId = "DefaultBuildingId";
        public const string DefaultBuildingNumber = "DefaultBuildingNumber";
        public const string InsideGeofence = "InsideGeofence";
        public const string DefaultMajor = "DefaultMajor";
        public const string DefaultMinor = "DefaultMinor";
        public const string DefaultRssi = "DefaultRssi";
        public const string DeviceAttributes = "DeviceAttributes";
        public const string DeviceCalibration = "DeviceCalibration";
        public const string DeviceOSVersion = "DeviceOSVersion";
        public const string DeviceRegistrationID = "DeviceRegistrationID";
        public const string EcGuidForApproval = "EcGuidForApproval";
        public const string EmailId = "EmailId";
        public const string EMCBuildingEntryExit = "EMCBuildingEntryExit";
        public const string EmcEnabled = "EmcEnabled";
        public const string EmergencyDetails = "EmergencyDetails";
        public const string EmergencyStatus = "EmergencyStatus";
        public const string EnterpriseFlag = "EnterpriseFlag";
        public const string EnterpriseId = "EnterpriseId";
        public const string EnterpriseName = "EnterpriseName";
        /// <summary>
        /// EnterpriseSubscriptions here and EnterpriseSubscription further down differ by one
        /// letter and name two different entries. AllEnterpriseSubscription on the next line is a
        /// third.
        /// </summary>
        public const string EnterpriseSubscriptions = "EnterpriseSubscriptions";
        public const string AllEnterpriseSubscription = "AllEnterpriseSubscription";
        public const string EntryExitLog = "EntryExitLog";
        public const string ExternalNumber = "ExternalNumber";
        public const string FailedEntryExitLog = "FailedEntryExitLog";
        /// <summary>
        /// Only the forgot-pin and register flows have both a Count key and a Time key. The OTP and
        /// verify flows have a Time key alone.
        /// </summary>
        public const string FailedForgotPinCount = "FailedForgotPinCount";
        public const string FailedForgotPinTime = "FailedForgotPinTime";
        public const string FailedOtpTime = "FailedOtpTime";
        public const string FailedRegisterCount = "FailedRegisterCount";
        public const string FailedRegisterTime = "FailedRegisterTime";
        public const string FailedVerifyTime = "FailedVerifyTime";
        public const string FastScanRssi = "FastScanRssi";
        public const string FilePath = "FilePath";
        public const string ForceRegister = "ForceRegister";
        /// <summary>
        /// GeofenceAdded is a separate entry from GeofenceAddedAppVersion, whose key is
        /// "GeofenceAddedVersion".
        /// </summary>
        public const string GeofenceAdded = "GeofenceAdded";
        public const string GlimpseInfoList = "GlimpseInfoList";
        public const string GlimpseReaders = "GlimpseReaders";
        /// <summary>
        /// The key is abbreviated; keep it as it is to read saved data.
        /// </summary>
        public const string ICSelectedBuildingIdForEMC = "ICSelectedBldgIdForEMC";
        public const string IsTwoWayCommunication = "IsTwoWayCommunication";
        public const string InstId = "InstId";
        public const string IsAdvancedUser = "IsAdvancedUser";
        /// <summary>
        /// IsAlertAlreadyRegistered, IsAlertRegistered and IsGaldarixAlertRegistered further down
        /// are three separate flags. Setting one does not set the others.
        /// </summary>
        public const string IsAlertAlreadyRegistered = "IsAlertAlreadyRegistered";
        public const string IsAlertRegistered = "IsAlertRegistered";
        public const string SupportedFeatures = "SupportedFeatures";
        public const string IsAlreadyEntered = "IsAlreadyEntered";
        public const string IsBeaconOrReaderDescription = "IsBeaconOrReaderDescription";
        public const string IsDestroyCall = "IsDestroyCall";
        public const string IsEddystone = "IsEddystone";
        public const string IsEmergencyInitiated = "IsEmergencyInitiated";
        public const string IsExitedApp = "IsExitedApp";
        public const string IsForgotPin = "IsForgotPin";
        public const string IsIC = "IsIC";
        public const string IsIcApprovalRequired = "IsIcApprovalRequired";
        public const string IsInstAlertEnabled = "IsInstAlertEnabled";
        public const string IsLocalSaveAppPreferences = "IsLocalSaveAppPreferences";
        public const string IsLockOutBegin = "IsLockOutBegin";
        public const string IsNonDDTutorialShown = "IsNonDDTutorialShown";
        /// <summary>
        /// IsNonDDTutorialShown, IsDDTutorialShown and IsTutorialShown above are separate flags,
        /// each kept under its own key.
        /// </summary>
        public const string IsDDTutorialShown = "IsDDTutorialShown";
        public const string IsLoggedIn = "IsLoggedIn";
        public const string IsLowPowerModeSet = "IsLowPowerModeSet";
        public const string IsNewDevice = "IsNewDevice";
        public const string IsNewDeviceForgotPin = "IsNewDeviceForgotPin";
        public const string IsNewPinSet = "IsNewPinSet";
        public const string IsReaderRssiSaved = "IsReaderRssiSaved";
        public const string IsRegistered = "IsRegistered";
        public const string IsTermConditionAgreed = "IsTermConditionAgreed";
        public const string IsTermConditionReviewed = "IsTermConditionReviewed";
        /// <summary>
        /// IsTermConditionAgreed, IsTermConditionReviewed and IsAgreeMentReviewed are three
        /// separate entries. The capital M inside "IsAgreeMentReviewed" belongs to the key text and
        /// must stay as it is.
        /// </summary>
        public const string IsAgreeMentReviewed = "IsAgreeMentReviewed";
        public const string IsScheduledUpdateDone = "IsScheduledUpdateDone";
        public const string IsSetNewForgotPin = "IsSetNewForgotPin";
        public const string IsShowNotification = "IsShowNotification";
        public const string IsSoundNotification = "IsSoundNotification";
        public const string IsStopAppInBackground = "IsStopAppInBackground";
        public const string FirstSmartElevatorDataDetails = "FirstSmartElevatorDataDetails";
        public const string IsUpdated = "IsUpdated";
        public const string IsUpdatedLocation = "IsUpdatedLocation";
        public const string IsValidated = "IsValidated";
        public const string IsDualPin = "IsDualPin";
        public const string IsParkerFlag = "IsParkerFlag";
        public const string PermissionsSimpleStorage = "PermissionsSimpleStorage";
        public const string LocationPopupDisplayed = "LocationPopupDisplayed";
        public const string IsVibrate = "IsVibrate";
        public const string Log = "Log";
        public const string LoginAttemptCount = "LoginAttemptCount";
        public const string LoginPin = "LoginPin";
        /// <summary>
        /// This text is also the value of AlraVoStorage and SecuredDataKeyName. Changing it here
        /// therefore moves all three names to a new group at once, and data saved under the old
        /// text is no longer found.
        /// </summary>
        public const string MkMobileStorage = "MkMobileStorage";
        /// <summary>
        /// The app's storage group under its other name: the same keys are written under one name
        /// and read under the other, so both name one group.
        /// </summary>
        public const string AlraVoStorage = MkMobileStorage;
        /// <summary>
        /// The storage group of the registration screen; it reads the keys that validation writes
        /// to MkMobileStorage, so it names that group.
        /// </summary>
        public const string SecuredDataKeyName = MkMobileStorage;
        public const string MobileNumber = "MobileNumber";
        public const string MobileVerified = "MobileVerified";
        public const string NotificationList = "NotificationList";
        public const string PresenceKey = "PresenceKey";
        public const string PresenceRssi = "PresenceRssi";
        public const string ReaderListUpdateTime = "ReaderListUpdateTime";
        /// <summary>
        /// RegularRssi is stored under "SensitivityIncrement"; other code reading that key gets
        /// this value.
        /// </summary>
        public const string RegularRssi = "SensitivityIncrement";
        public const string ReminderPopup = "ReminderPopup";
        public const string SecurityToken = "SecurityToken";
        public const string FCMDeviceRegistrationId = "FCMDeviceRegistrationId";
        /// <summary>
        /// The key text is kept letter for letter, as it is for SuccesloginTime below, because
        /// saved data is found by this exact string.
        /// </summary>
        public const string NeeToUpdatePK = "NeeToUpdatePK";
        public const string EnterpriseSubscription = "EnterpriseSubscription";
        public const string SelectedReaderId = "SelectedReaderId";
        public const string SequenceNumber = "SequenceNumber";
        /// <summary>
        /// The text "ServiceUUID" is a storage key only. It is unrelated to the MSTypes member of
        /// the same name, which is a reader type byte.
        /// </summary>
        public const string ServiceUUID = "ServiceUUID";
        public const string TopBuildingIds = "TopBuildingIds";
        public const string GeofenceBldgIds = "GeofenceBldgIds";
        public const string UserFirstName = "UserFirstName";
        public const string UserLastName = "UserLastName";
        public const string UserPreferences = "UserPreferences";
        public const string ScheduledJob = "ScheduledJob";
        public const string UserStatus = "UserStatus";
        public const string UserType = "UserType";
        public const string VirtualCard = "VirtualCard";
        public const string AuthorizerScope = "AuthorizerScope";
        public const string NonBleReaders = "NonBleReaders";
        public const string NonBleBuildingDetails = "NonBleBuildingDetails";
        public const string ModeOfOperation = "ModeOfOperation";
        public const string ForeGround = "ForeGround";
        public const string HandsFree = "HandsFree";
        /// <summary>
        /// LowPower here and IsLowPowerModeSet above are separate entries. A value saved under one
        /// cannot be read through the other.
        /// </summary>
        public const string LowPower = "LowPower";
        public const string EmergencyList = "EmergencyList";
        public const string SuccesloginTime = "SuccesloginTime";
        public const string FavoriteDoorsPreference = "FavoriteDoorsPreference";
        public const string RecentDoorsPreference = "RecentDoorsPreference";
        public const string EmergencyContactNumber = "EmergencyContactNumber";
        /// <summary>
        /// LastOpenReader uses the key "LastOpenDoor"; keep it for saved values.
        /// </summary>
        public const string LastOpenReader = "LastOpenDoor";
        public const string AppLaunchTime = "AppLaunchTime";
        public const string AppRegistrationTime = "AppRegistrationTime";
        public const string FragmentName = "FragmentName";
        public const string VirtualRoomResponse = "VirtualRoomResponse";
        public const string InstalledAppVersion = "InstalledAppVersion";
        /// <summary>
        /// CardDetails is the single-item key that pairs with CardDetailsList above. The two are
        /// stored apart.
        /// </summary>
        public const string CardDetails = "CardDetails";
        public const string ICSelectedBuildingPrevMsg = "ICSelectedBuildingPrevMsg";

        /// <summary>
        /// These keys differ from their member names; change neither side alone.
        /// </summary>
        public const string NotifyUserAboutBLEScanFailure = "BLEScanFailure";
        /// <summary>
        /// This key's text matches its member name, unlike NotifyUserAboutBLEScanFailure just
        /// above, whose key is "BLEScanFailure".
        /// </summary>
        public const string NotifyUserAboutBTRestart = "NotifyUserAboutBTRestart";
        /// <summary>
        /// The key says IsBTDisabled while the member name says DisabledEnabled; the meaning of the
        /// stored value comes from the code that writes it.
        /// </summary>
        public const string IsBTDisabledEnabled = "IsBTDisabled";
        public const string IsTestGroupEnable = "IsTestGroupEnable";
        public const string IsEMCTestUser = "IsEMCTestUser";
        public const string BuildingIdNearUser = "BuildingIdNearUser";
        /// <summary>
        /// The member starts with a lowercase letter but the key is "TotalFloors". A key built from
        /// the member name with nameof would therefore be "totalFloors" and would miss the saved
        /// value.
        /// </summary>
        public const string totalFloors = "TotalFloors";
        /// <summary>
        /// SelectedFloor and LastSelectedFloor at the top are two separate entries.
        /// </summary>
        public const string SelectedFloor = "SelectedFloor";
        /// <summary>
        /// The short key "DontRemind" belongs to location service reminders only; don't reuse it
        /// for other permissions.
        /// </summary>
        public const string DontRemindLocationServicePermission = "DontRemind";
        public const string LocationPopupInDisplay = "LocationPopupInDisplay";
        /// <summary>
        /// This key is the full member name, unlike the location reminder whose key is the short
        /// "DontRemind". The two reminder choices are stored apart.
        /// </summary>
        public const string DontRemindActivityRecognitionPermission = "DontRemindActivityRecognitionPermission";




        /// <summary>
        /// DefaultFloorNotifications and DefaultDownFloorNotifications are separate entries, so
        /// each must be saved on its own.
        /// </summary>
        public const string DefaultFloorNotifications = "DefaultFloorNotifications";
        public const string DefaultDownFloorNotifications = "DefaultDownFloorNotifications";

        public const string CountryDialCode = "CountryDialCode";
        /// <summary>
        /// PhoneNumberLength, CountryDialCode and MobileNumber above are each kept under their own
        /// key.
        /// </summary>
        public const string PhoneNumberLength = "PhoneNumberLength";


        public const string LastInAppPromptOpenTime = "LastInAppPromptOpenTime";
        public const string AppReviewSettings = "AppReviewSettings";
        /// <summary>
        /// AppSessionCount, LastInAppPromptOpenTime and AppReviewSettings are three separate
        /// entries. Nothing in this class ties them together beyond their position.
        /// </summary>
        public const string AppSessionCount = "AppSessionCount";

        public const string CountryId = "CountryId";
        public const string CardHolderGUID = "CardHolderGUID";
        public const string IsGaldarixAlertRegistered = "IsGaldarixAlertRegistered";
        /// <summary>
        /// IsNameSavedForDemoUser, IsImageSavedForDemoUser and DemoCardHolder are separate from
        /// CardHolderGUID above.
        /// </summary>
        public const string IsNameSavedForDemoUser = "IsNameSavedForDemoUser";
        public const string IsImageSavedForDemoUser = "IsImageSavedForDemoUser";
        public const string DemoCardHolder = "DemoCardHolder";
        public const string EmcChatMessageDetails = "EmcChatMessageDetails";

        /// <summary>
        /// EmcChatMessageData and EmcChatMessageDetails above differ only in their last word and
        /// name two different entries.
        /// </summary>
        public const string EmcChatMessageData = "EmcChatMessageData";

    }
}
