namespace alraVo.Common
{
	/// <summary>
	/// Basic data.
	/// </summary>
	public static class BasicData
	{	
		/// <summary>
		/// Settings keys; changing a string leaves values stored under the old key unreachable.
		/// </summary>
		public const string SecurityToken = "SecurityToken";
		public const string RegistrationDone = "RegistrationDone";
		public const string RegisterTime = "RegisterTime";
		public const string Email = "Email";
		public const string UserType = "UserType";
		public const string IsSQLiteImplementation = "IsSQLiteImplementation";
	}

    /// <summary>
    /// Explicit numbers are the values used on the wire, so keep them unchanged.
    /// </summary>
    public enum CardFormatID : int
    {
        kCardFormat_Invalid = 0,
        kCardFormatID_Galdarix = 32,
        kCardFormatID_PKOC = 53
    }

    public enum DoorModeOfOperation : int
    {
        None = 0,
        VKK = 1,
        WAVE = 2,
        AppTap = 3,
        AppTapWithPIN = 4,
        AppTapBiometric = 5,

        /// <summary>
        /// The screens' names for the modes above: a wave (motion) reader, the app's virtual key,
        /// a tap confirmed with the PIN, and a tap confirmed with the fingerprint.
        /// </summary>
        Motion = WAVE,
        AppToOpenDoor = VKK,
        TapWithPin = AppTapWithPIN,
        MyGaldarix = AppTapWithPIN,
        TapWithFingerprint = AppTapBiometric,
        MyGaldarixBiometric1 = AppTapBiometric,

        /// <summary>
        /// Readers that open as soon as the PIN or the fingerprint is given, the fingerprint with
        /// a PIN fallback, and the readers tapped for informal access, duress or a lockdown.
        /// </summary>
        PIN = 6,
        FingerPrint = 7,
        Biometric1 = 8,
        TapAndGetInformalAccess = 9,
        TapToProvideDuressAccess = 10,
        TapToLockDownTheFacility = 11
    }

    /// <summary>
    /// Sequence number shifted left 3 bits: Seq2 is 2 &lt;&lt; 3 = 16, Seq3 is 24.
    /// </summary>
    public enum AlertSequence : int
    {
        Seq0 = 0, 
        Seq1 = (1 << 3),
        Seq2 = (2 << 3),
        Seq3 = (3 << 3)
    }

    /// <summary>
    /// 32 is a single bit meant to be ORed onto another value.
    /// </summary>
    public enum AdditonalFlag:int
    {
        Intent = 32
    }

    /// <summary>
    /// Values are sent as numbers, so the order and numbers must stay fixed.
    /// </summary>
    public enum DoorAction : int
    {
        None = 0,
        Presence = 1,
        DoorCredential = 2,
        Alert = 3,
        Intent = 4,
        AlertDelayed = 5,
        AlertUrgent = 6,
        AlertCancel = 7,
        HandsFreeElevator = 8,

        /// <summary>
        /// The BLE callbacks' names for the actions above. An open is a door credential, a hold is
        /// a presence, and the elevator panel is the hands-free elevator.
        /// </summary>
        Evelavor = DoorCredential,
        GrantFullAccess = DoorCredential,
        DoorRelease = DoorCredential,
        NotifyIntentOpen = DoorCredential,
        DoOpenDoor = DoorCredential,
        CredentialsSent = DoorCredential,
        AccessMessageAccessGrantedNotifyDoorOpen = DoorCredential,
        Hold = Presence,
        SendPresenceWrite = Presence,
        DoorOpenPresence = Presence,
        DontOpen = Presence,
        Notify = Presence,
        AccessMessageAccessGrantedDontNotifyDoorOpen = Presence,
        ElevatorPanelOpen = HandsFreeElevator,
        ElevatorDestinationConfirmationActionCodes = HandsFreeElevator,
        WillNotOpenCab = HandsFreeElevator,

        /// <summary>
        /// An alert sent to the reader; its lockout code says which.
        /// </summary>
        Contact_ServerCall = Alert,
        AlertSend = Alert,
        DoorAlert = Alert,
        DoorAlertSelect = Alert,

        /// <summary>
        /// Actions chosen on the home screen: a tapped presence reader grants informal or duress
        /// access or locks the building down; a help request after the PIN; BLE access; beacon
        /// configuration.
        /// </summary>
        GrantInformalAccess = 9,
        GrantDuressAccess = 10,
        LockDown = 11,
        HelpRequest = 12,
        BleAccess = 13,
        ConfigBeacons = 14
    }

    public enum ActionType : int
    {
        None = 0,
        Presence = 1,
        FastScan = 2,
        CharacteristicsWritten = 3,
        DoorOpened = 4,
        DoorError = 5,
        UpdateReaderList = 6,
        VkkPresence = 7,
        Emergency = 8,

        /// <summary>
        /// The sound and vibration names of the actions above.
        /// </summary>
        DoorAccessConfirmation = DoorOpened,
        Success = DoorOpened,
        Failure = DoorError,
        PresenceVirtualKey = VkkPresence,
        EmergencyDescriptionYes = Emergency,

        /// <summary>
        /// Actions with a sound of their own, the one-minute reminder, and real-time entry, which
        /// makes no sound.
        /// </summary>
        Lockout = 9,
        LockoutHeartbeat = 10,
        EntryLocked = 11,
        Forced = 12,
        OneMinuteReminder = 13,
        RealTimeEnter = 14
    }

    /// <summary>
    /// Door action type.
    /// </summary>
    public enum DoorActionType : int
    {
        None = 0,
        LEQ = 1,
        VKK = 2,
        Elevator  = 3,
        Handsfree = 4,
        AppTapReader = 5,
        AppTapReaderWithPIN = 6,
        AppTapBiometricReader = 7
    }

	/// <summary>
	/// Each value is its own bit, 8 to 64, so settings can be combined with OR.
	/// </summary>
	public enum AppRatingSettingFlag : int
	{
		TapTile = 8,
		RemoteUnlock = 16,
		GlimpseZone = 32,
		ElevatorFloor = 64,

		/// <summary>
		/// No flag set. Day and Times are the frequency bits (the values of
		/// AppRatingFrequencyType); the screens name the glimpse and open-door flags so.
		/// </summary>
		None = 0,
		Day = 2,
		Times = 4,
		GlimpseScreenVisited = GlimpseZone,
		OnOpenDoor = RemoteUnlock
	}

	/// <summary>
	/// Values are 2 and 4, not 0 and 1; do not renumber.
	/// </summary>
	public enum AppRatingFrequencyType : int
	{
		Days = 2,
		Sessions = 4
	}

	public enum CredentialStatus : int
	{
		None = 0,
		ValidCredential = 1,
		InvalidCredential = 2
	}

	public enum DeviceAttributes : int
	{
		None = 0,
		DeviceCalibration = 1,
		WakeLockRequired = 2,
		UseAndroid5Api = 3
	}

    public enum ClientMethodType:int
    {
        PostAsJsonAsync = 0,
        GetAsync = 1,
        PutAysnc = 2,
        DeleteAsync = 3
    }

    /// <summary>
    /// Emergency is 3, which equals EmergencyType | LiveUpdate (1 | 2), so it reads as both.
    /// </summary>
    public enum EmergencyLiveUpdatePermission: int
    {
        EmergencyType = 1,
        LiveUpdate = 2,
        Emergency = 3,

        /// <summary>
        /// The callers' names for the live-update (two-way communication) bit.
        /// </summary>
        Instant = LiveUpdate,
        Receive = LiveUpdate,
        OnlyPhoneApp = LiveUpdate,
        Third = LiveUpdate
    }

	/// <summary>
	/// Intent action strings; the receiving side must match them exactly, including case.
	/// </summary>
	public static class DroidActions
	{
		public const string ACTION_START_SERVICE = "kastlepresence.action.START_SERVICE";
		public const string ACTION_STOP_SERVICE = "kastlepresence.action.STOP_SERVICE";
		public const string ACTION_OPEN_KPKLOCK = "kastlepresence.action.Open_KPKLock";
		public const string ACTION_OPEN_ElevtorPreference = "kastlepresence.action.Open_ElevtorPreference";
		public const string ACTION_RESTART_SERVICE = "kastlepresence.action.RESTART_TIMER";
        public const string ACTION_MAIN_ACTIVITY = "kastlepresence.action.MAIN_ACTIVITY";
	}
}
