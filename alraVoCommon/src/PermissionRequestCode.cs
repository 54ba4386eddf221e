namespace alraVo.Common
{
    /// <summary>
    /// Request codes used to match permission results to their requests; each value must be unique.
    /// Leading zeros are decimal here, so 0010 is ten.
    /// </summary>
    public enum PermissionRequestCode
    {
        Main = 0000,
        RemoteUnlock = 0001,
        Contact = 0002,
        EmergencyInitiate = 0003,
        LiveFragment = 0004,
        StartDialer = 0005,
        Camera = 0006,
        OpenGallery = 0007,
        OpenProfileCam = 0008,
        ActivityPermission = 0009, //For saving Satellite Image,
        ReadPhoneState = 0010,
        None = 0011,
        Bluetooth = 0012,
        PreciseLocation = 0013,

        //Note - For Android 10 and above some api has different permissions for foreground and background
        BackgroundLocation = 0014,
        PostNotification = 0015,
        AlertInstallPopup = 0016,

        /// <summary>
        /// Other names of the codes above.
        /// </summary>
        CONTACT_FRAGMENT = Contact,
        SendEmergency = EmergencyInitiate,
        Request_Code_Camera = Camera,
        EDITPROFILEUPLOADFROMGALLERY = OpenGallery,
        EDITPROFILECAPTUREIMAGE = OpenProfileCam,
        PermissionRequestForLocation = RemoteUnlock,
        StepDetector = ActivityPermission,
        ActivityRecognition = ActivityPermission,
        Permission_READ_PHONE_STATE = ReadPhoneState,
        Standard = None,
        RequestBackgroundLocation = BackgroundLocation,
        SimpleNotification = PostNotification,
        Notification = PostNotification,
        GaldarixAlertInstall = AlertInstallPopup,
        AlertPermissionPopup = AlertInstallPopup,

        /// <summary>
        /// Codes of their own: foreground location, the current location, all permissions at
        /// once, the two bar-code scans, and the show-mode switch.
        /// </summary>
        Location = 0017,
        CurrentLocation = 0018,
        AllPermissions = 0019,
        ScanBarCode = 0020,
        OTPScanBarCode = 0021,
        ShowModeOnOff = 0022,
    }

    /// <summary>
    /// Selects which permission explanation popup is shown.
    /// </summary>
    public enum PopupType
    {
        BackGroundLocation = 0,
        Location = 1,

        ActivityRecognition = 2,
        ReadPhoneState = 3,
        Camera = 4,
        Bluetooth = 5,
        Notification = 6,

        /// <summary>
        /// Other names: the activity popup, and the background and precise location popups with
        /// their "remind me" choice.
        /// </summary>
        ActivityRecognized = ActivityRecognition,
        RemindMe = BackGroundLocation,

        /// <summary>
        /// Popups of ShowAlertWithImage, each with its own image and buttons.
        /// </summary>
        ActionRequired = 7,
        NoInformation = 8,
        NotPermittedToAccess = 9,
        BuildingFloors = 10,
        InformationOutageSystemMaintenance = 11,
        ExtendedEmergencyMode = 12,
        PlannedEmergenyDrill = 13,
    }
}
