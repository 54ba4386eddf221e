/*
 * Keeps the app's user-facing text, along with log, exception, SQL and protocol fragments, as
 * string members of one static class, so callers use a name instead of repeating a literal. The
 * class has no logic. Callers show a member as it is, pass it to string.Format to fill {0} or {1}
 * placeholders, or join it with other text. That is why some values end in a space or a colon.
 * Most members are const, so their values are compiled into the referencing code and callers must
 * be rebuilt when one changes. The static string members are read from this class at run time
 * instead. Several members hold identical text, and each copy must be edited on its own.
 */
using System;

namespace alraVo.Common
{
    /// <summary>
    /// The class is static and has only string members, so it is never instantiated. Members are
    /// grouped loosely by feature. The two regions at the end hold registration labels, then
    /// lower-level error, SQL, token and reader-protocol texts that read as log or exception text
    /// rather than prompts.
    /// </summary>
    public static class ConstantMessages
    {
        public const string CheckupdateMsg = "This feature is available on Appstore Build";
        /// <summary>
        /// Inside this class the simple name Exception refers to this string constant, not the
        /// type. Code here that needs the type must write System.Exception.
        /// </summary>
        public const string Exception = "The request did not go through. Please try again.";
        /// <summary>
        /// The 15-minute wait is written into the wording here and in CancelMsg,
        /// CancelRegistrationWarning, RegistrationDefaultMsg, ValidOTPExists, Waiting15MinutMessage
        /// and the dual-PIN texts. It is not filled from a placeholder, so changing the period
        /// means editing each of these texts.
        /// </summary>
        public const string ACLockMsg = "Too many incorrect attempts. Please wait 15 minutes, then request a new temporary PIN and try again.";
        /// <summary>
        /// The digit counts in this text, in ForgotDefaultMsg (4 to 6) and in
        /// RegistrationDefaultMsg (6) are plain wording. None of them is tied to a length value in
        /// this class.
        /// </summary>
        public const string NewPINMsg = "Your new PIN must be at least 4 digits.";
        public const string TxtBoxEmptyMsg = "Please fill the details.";
        public const string TxtCorrectPin = "Please enter correct PIN.";
        /// <summary>
        /// Holds the same text as SameFloorSelected. They are separate constants, so editing one
        /// leaves the other unchanged.
        /// </summary>
        public const string ErrorSelectAnotherFloor = "Your current floor and destination floor are the same, please select another floor.";
        /// <summary>
        /// Ends with a space so a name can be appended directly: Call + "Lobby" gives "Call Lobby".
        /// </summary>
        public const string Call = "Call ";
        public const string SelectBuilding = "Select Building";
        public const string SavedPreferences = "Your Preferences have been saved";
        
        public const string NoLocation = "No Location";
        public const string CallElevator = "Call Elevator";


        /// <summary>
        /// Glimpse texts: this one asks the user to swipe down to refresh, while GlimpseNetworkMsg
        /// covers the no-connection case.
        /// </summary>
        public const string GlimpseErrorMsg = "We're having trouble retrieving the Glimpse data, please swipe down to refresh the page.";

        public const string UpdateFloor = "Update Floor";
        /// <summary>
        /// Identical to UnauthorizedUser in the Android region.
        /// </summary>
        public const string NotAuthorizedMsg = "You are not authorized to use the app on this device.";        
        /// <summary>
        /// WrongEmailMsg and InvalidEmail hold the same sentence. GenricEmailPageErrorMg and
        /// ValidateUserErrorMsg cover email and mobile number together, with different wording.
        /// </summary>
        public const string WrongEmailMsg = "Please enter your valid company email.";
        /// <summary>
        /// The 10-digit length appears only in the wording.
        /// </summary>
        public const string MobileNoMsg = "Please enter 10 digit mobile number.";
        public const string GenricEmailPageErrorMg = "Please enter correct email and mobile number.";
        public const string TermsErrorMsg = "Please accept Galdarix Terms & Conditions.";
        public const string RegisterHelpText = "We will use your mobile number only when required.";
        public const string InvalidEmail = "Please enter your valid company email.";

        /// <summary>
        /// Long and short forms of the no-connection text. NetworkErr matches the short form
        /// exactly, and NetworkUnavailable differs from it only in capitalisation.
        /// </summary>
        public const string NetworkMessage = "Network connection unavailable. Please ensure your phone is connected to the Internet either via Wi-Fi or mobile data.";
        public const string ShortNetworkMessage = "Network connection unavailable.";
        /// <summary>
        /// Ends mid-sentence with "or ", so it reads as complete only after further text is joined
        /// to it.
        /// </summary>
        public const string EmailId= "Invalid email ID provided. Please try again, or for issues please contact system administrator or ";
        public const string NewDeviceMsg = "Only one device can be registered per user. Is this the device you would like to use for this app?";
        public const string CancelMsg = "If you re-register using the same email address, you will have to wait for 15 minutes. Do you want to continue?";
        /// <summary>
        /// ForgotPINMsg and WrongPINWarning are identical, and ShortWrongPINWarning is the brief
        /// version of them.
        /// </summary>
        public const string ForgotPINMsg = "The temporary PIN does not match our records.";
        public const string ForgotDefaultMsg = "Please enter 4 to 6-digit PIN of your choice. This PIN will be used to access all Galdarix Services including myGaldarix, cancelling Alerts, and any other functionality requiring a PIN.";
        public const string WrongPINWarning = "The temporary PIN does not match our records.";
        public const string ShortWrongPINWarning = "Wrong temporary PIN entered.";
        public const string CancelRegistrationWarning = "A PIN for this e-mail ID already exists. Please wait for 15 minutes before registering again.";
        public const string RegistrationDefaultMsg = "Please enter the 6-digit PIN emailed to you by Galdarix Systems. This PIN will expire in 15 minutes.";
        public const string PINMismatch = "PINs do not match. Please try again.";
        public const string CancelAlert = "Incorrect PIN. Try again.";
        /// <summary>
        /// A composite format string: string.Format(ValidPINMsg, 12) ends with "...request a new
        /// temporary PIN in 12 minutes." Formatting it with no argument throws FormatException
        /// because nothing fills {0}.
        /// </summary>
        public const string ValidPINMsg = "A temporary PIN has already been sent to the email ID provided. Please check your clutter or filtered folders. You may request a new temporary PIN in {0} minutes.";
        public const string GlimpseNetworkMsg = "Network connection unavailable. To use Glimpse, please ensure your phone is connected to the Internet either via Wi-Fi or mobile data.";
        /// <summary>
        /// Short question titles for confirmation prompts: reject, cancel and resolve (ASResolved).
        /// </summary>
        public const string RejectAlert = "Reject Alert?";
        public const string CancelShooterAlert = "Cancel Alert?";
        public const string IncorrectCode = "Incorrect Code";
        public const string ResendCode = "Resend Code";
        public const string CodeNotRecieved = "Did not recieve code?";
        public const string OTPCode = "Enter 4-digit code";
        public const string LiveUpdateMessageBox = "Send message to all";
        public const string ASResolved = "Resolve Emergency?";
        public const string UpdateAppVersion = "A new version of GaldarixPresence app is available. Please update to the latest version.";
        public const string UpdatePhoneNo = "Please verify your device phone number for security purpose.";
        /// <summary>
        /// Same text as NoLongerRegistered further down, which is a static field rather than a
        /// const.
        /// </summary>
        public const string NoLongerResitered= "You are no longer registered on this device.";
        public const string ValidOTPExists = "Valid OTP already exists. Try again after 15 minutes.";

        public const string OTPExpired = "OTP you entered has expired";
        /// <summary>
        /// EmergencyInitiated, EmcAlreadyInitiated and EmergencyAlreadyInitiated cover the started
        /// and already-started cases. EmcActionInitiated holds the same words as
        /// EmergencyInitiated, without the closing period.
        /// </summary>
        public const string EmergencyInitiated = "Emergency has been initiated.";
        public const string EmcAlreadyInitiated = "Emergency already initiated.";
        public const string AuthoritiesInfrom = "Building Authorities Informed";

        /// <summary>
        /// Same text as NoBuildingNearUserLocation. NoReaderFound differs from both only by the
        /// word "the" before "range".
        /// </summary>
        public const string NoRaderFound = "You are currently not in range of the building for Remote Unlock.";

        /// <summary>
        /// ReportAuthorities is a title. The lines after it each name one kind of incident, and
        /// AlertBuilding is the power-outage one.
        /// </summary>
        public const string ReportAuthorities = "Report Authorities";
        public const string ReportSuspicious = "Report suspicious activity to the building authorities.";
        public const string ReportWeather = "Alert Building Authorities of a weather alert.";
        public const string ReportFacilityIssue = "Alert Building Authorities of a facility issue.";
        public const string ReportNetwork = "Alert Building Authorities of a network outage.";
        public const string ReportSuspiciousPackage = "Alert Building Authorities of a Suspicious Package.";
        public const string AlertBuilding = "Alert Building Authorities of a power outage.";
        public const string AlertFireBuilding = "Alert Building Authorities of a fire in the premises.";
        public const string ReportBuildingAuth = "Report to Building Authorities.";
     

        /// <summary>
        /// Progress labels for a sending step and an approving step.
        /// </summary>
        public const string Sending = "Sending";
        public const string Approving = "Approving";

        /// <summary>
        /// Same sentence as LocationReminderMsg except for the closing period.
        /// ActivityRecognitionNotNowMessage is the activity-recognition counterpart.
        /// </summary>
        public const string NotNowMessage = "Please select how Presence should remind you about Location permission settings";
        public const string ActivityRecognitionNotNowMessage = "Please select how Presence should remind you about Activity Recognition permission settings";

        /// <summary>
        /// Uses the single ellipsis character rather than three periods, so comparing it with "Type
        /// here..." finds no match.
        /// </summary>
        public const string EmergencyTextHelp = "Type here…";
        public const string MessageRequired = "Message is required!";
        public const string EmergencyAlreadyInitiated = "Emergency is already initiated.";
        /// <summary>
        /// The retry form ends with a question suited to a yes/no prompt. EmergencyImageFailed
        /// reports the same outcome without asking anything.
        /// </summary>
        public const string EmergencyImageFailedRetry = "Emergency is initiated but image is failed to send. Do you want to retry to send image?";
        public const string EmergencyImageFailed = "Emergency is initiated but image is failed to send.";
        public const string EmergencyRejected = "Emergency has been rejected.";
        public const string EmergencyResolved = "The emergency has been resolved. The GaldarixPresence app will now exit Emergency Mode.";
        /// <summary>
        /// EmcActionStatus texts describe the state of emergency communication. The EmcAction texts
        /// below them name the lifecycle steps: initiated, rejected, approved and reported.
        /// </summary>
        public const string EmcActionStatus = "Emergency Communication already notified by other user";
        public const string EmcActionStatusRejected = "Emergency Communication has been Rejected.";
        public const string EmcActionStatusRestored = "Emergency Communication has been restored.";
        public const string EmcActionInitiated = "Emergency has been initiated";
        public const string EmcActionRejected = "Emergency has been rejected";
        public const string EmcActionApproved = "Emergency has been approved";
        public const string EmcActionReported = "Emergency has been reported";
        /// <summary>
        /// A static field, not a const: it is read from this class at run time, can be reassigned,
        /// and cannot be used where a constant expression is required, such as a switch case label
        /// or an attribute argument. Its text equals LocationMessage, and LocationMessageForQ is
        /// the alternative wording.
        /// </summary>
        public static string LocationMessageLessThanQ = "To enable hands-free operation (i.e. unlocking doors or controlling elevators without opening the app), please click Change Settings, and then enable the location permission.\r\n\r\nTo learn more about how Presence uses your location data, please see the Location Services FAQs in the Presence app menu.";

        public static string LocationMessageForQ = "GaldarixPresence uses your location data to determine if there are doors near you that can be unlocked by the app, even when the app is closed or not in use.\r\n\r\n With access to your location all the time, the app will operate in the background even when you do not have the app open (hands-free).\r\n\r\n With access to your location only while using the app, you will need to open the app before you can unlock a door.";
        /// <summary>
        /// Escaped quotes (\") put the button and menu names in quotation marks, and the "\r\n"
        /// pairs mark paragraph breaks.
        /// </summary>
        public const string LocationServiceNotFound = "To enable hands-free operation (i.e. unlocking doors without opening the app), please click \"Change Settings\", and then enable \"Location Services\".\r\n\rWithout \"Location Services\" enabled you will need to open your app to unlock doors.\r\n\r\nTo learn more about how Presence uses your location data, please see the \"Location Services FAQs\" in the Presence app menu.";

        /// <summary>
        /// Both texts refer to the "Always Allow" and "While Using App" choices by those exact
        /// names. The second also requires precise location and mentions elevators.
        /// </summary>
        public const string LocationServiceNotFoundHandsFree = "Select \"Always Allow\" to unlock doors without opening the app (hands-free).\r\n\r\nSelect \"While Using App\" to unlock doors by opening the app (not hands-free).\r\n\r\nPresence uses your location data to see if there are doors near you that can be unlocked with the app.  ";
        public const string LocationServicePreciseAndHandsFree = "Access to your precise location is needed to see all the nearby readers that can be operated remotely.\r\n\r\nSelect \"Always Allow\" to unlock doors and control elevators without opening the app (hands-free).\r\n\r\nIf you select \"While Using App\" you will need to open the app before you can use it (not hands-free).  ";


        
/// <summary>
/// The settings path after the line break separates each step with " &gt; ".
/// </summary>
public const string BackgroundAppMsg = "Please turn ON  background app refresh for Hands-Free access.\r\n Settings > Presence > Background App Refresh";
        public const string conserveBatteryMsg = "If you set work days and times, the app will not look for readers to interact with outside of the times you specify (which may help conserve battery life).";
        public const string LocationReminderMsg = "Please select how Presence should remind you about Location permission settings.";
        public const string iOSVersionUpdated = "iOS updated, Please swipe off and re-launch GaldarixPresence.";
        public const string NoReaderFound = "You are currently not in the range of the building for Remote Unlock.";
        public const string NoBuildingFound = "No presence written for your buidling.";
        public const string UpdateSafetyStatus = "Please update your safety status.";
        public const string ActionTaken = "Action has been already taken for this request";
        public const string outOfRange = "Out of Range";
        public const string Error = "Error";
        public const string SelectFloor = "Select Floor";
        public const string Information = "Information";
        public const string SwitchCaseDefaultMsg = "No opetion exist.";
        public const string NoDoor = "GaldarixPresence Door Out of Range";
        /// <summary>
        /// The same sentence as MsgUsePin without the &lt;b&gt; tags around the placeholder.
        /// string.Format(AlertDiscription, "Door 2") ends with "...PIN to unlock Door 2."
        /// </summary>
        public const string AlertDiscription = "Use your GaldarixPresence PIN to unlock {0}.";
        public const string NoBuildingNearUserLocation = "You are currently not in range of the building for Remote Unlock.";

        /// <summary>
        /// EmergencyBotMessage, EmergencyInitiatingMessage and AllUserInformed each take the
        /// emergency name as {0}. For example, "Fire" turns EmergencyInitiatingMessage into
        /// "Initiate Fire Emergency at:".
        /// </summary>
        public const string EmergencyBotMessage = "{0} is initated in your building.";
        public const string EmergencyInitiatingMessage = "Initiate {0} Emergency at:";
        public const string AllUserInformed = "All users have been informed of the {0}.";
        /// <summary>
        /// EmergencyInitiatingMessage and this text end in a colon, leaving the value that follows
        /// to be joined or shown after them.
        /// </summary>
        public const string AlertSentToAll = "Alert Sent to All at:";
        /// <summary>
        /// DrillProgress and EmergencyProgress are banner labels that tell a drill apart from a
        /// real event.
        /// </summary>
        public const string DrillProgress = "DRILL in Progress";

        public const string EmergencyProgress = "Emergency in Progress";

        public const string LiveUpdates = "Live Updates";
        public const string SettingCantChange = "You are not authorized to change it.";

        public const string ReadersNotMapped = "Readers not mapped to floors";
        public const string NotAuthorizedForOperation = "You are not authorized to perform this operation.";
        public const string BuildingOccupantsInformed = "Building occupants have been informed.";
        public const string ReaderListUpdated = "Reader List Updated.";

        /// <summary>
        /// Identical to NotificationBigText and NotificationContentText, and all three are separate
        /// constants.
        /// </summary>
        public const string NoDefaultFloorSelected = "Please set a preferred destination floor for this building. Without this preference set, you will always have to open the app to select your floor.";

        /// <summary>
        /// Uses a bare "\n" for its line break, while most multi-line texts here use "\r\n".
        /// </summary>
        public const string NotAuthorizedForTestGroup = "GaldarixAlert is currently in Test Mode and will not send notifications.\nIf this is an actual emergency, please dial 911 or contact your Security department.";
        public const string NotAnActualAlert = "An email has been sent to you with the list of all cardholders who will receive notifications during an actual event.  No event has been created at this time.";
        /// <summary>
        /// A two-placeholder format: string.Format(AlertNotificationMsg, "Fire", "Use the east
        /// stairs") puts the two values on separate lines. Both arguments are required, and passing
        /// only one throws FormatException.
        /// </summary>
        public const string AlertNotificationMsg = "{0}\n{1}";
        public const string FailWhileSettingDefaultFloorNetworkIssue = "Your preferences did not save.App will retry to save the preferences when your internet connection is improved";
        public const string ReaderNotFound = "Reader not found";
        public const string SameFloorSelected = "Your current floor and destination floor are the same, please select another floor.";
        public const string ActiveShooterPending = "The emergency you reported is under review and must be approved before you can report another event.";

        //Biometric
        public const string BiometricTrue = "Use TouchID to unlock <b>{0}</b>.";

        public const string BiometricFalse = "Either your phone does not support Biometric or you have not registered your fingerprint.";
        public const string MsgOpenMyGaldarix = "Use TouchID for myGaldarix login";
        public const string MsgOpenMyGaldarixWithPin = "Use your GaldarixPresence PIN for MyGaldarix login.";
        public const string MsgUsePin = "Use your GaldarixPresence PIN to unlock <b>{0}</b>.";
        public const string ErrMsgFingerPrint = "Finger print doesn't match. Try again.";
        public const string NetworkErr = "Network connection unavailable.";
        /// <summary>
        /// MaxAttemptsExceeded and BiometryIsLockedOut are short status lines for biometric failure
        /// states.
        /// </summary>
        public const string MaxAttemptsExceeded = "Maximum attempts exceeded."; 
        public const string BiometryIsLockedOut = "Biometry is locked out.";
        public const string BiometricAccessRequired = "This door requires Biometric access.";
        public const string BiometricTrueWithoutBold = "Use your device finger print to unlock {0}.";
        public const string PresenceIsUpdated = "Your app is up to date.";
        public const string GeoFenceNotiActive = "Geofence local notification activated.";
        public const string GeoFenceNotiDeActive = "Geofence local notification deactivated.";
        public const string EmergencyModeTaken = "You will be taken to the Emergency mode of";
        /// <summary>
        /// Ends with "of " so the reported emergency can be appended. RejectMessageForOthers is the
        /// version without a name.
        /// </summary>
        public const string IncidentCommRejectEmc = "The Incident Commander has rejected your report of ";
        public const string ExitModeMessage = "Do You Want to Exit Test Mode?";
        public const string ExitModeTitle = "Galdarix Alert";
        public const string AppWorkInBackground = "If you choose to disable this option, hands-free will work only when the Presence app is in foreground.";
        public const string AppNotWorkInBackground = "If you select this option then hands-free would work foreground and background both.";
        public const string AppWorkOnlyInForeground = "If you select this option then app only would work in foreground.";
        public const string AdvanceSettings = "Advanced Settings";
        public const string StrEmMessage = "You will be taken to the Emergency Mode of the GaldarixPresence app.";
        /// <summary>
        /// Has no placeholder and holds the same text as OtherResolved.
        /// </summary>
        public const string EmergencyResolvedWithName = "The emergency is resolved now. You may resume normal activities. Thank you for your cooperation.";
        /// <summary>
        /// With {0} = "Fire", MsgCommander gives "...rejected the Fire sent by you." and
        /// MsgCommander1 gives "...rejected the Fire Alert sent by you.". The second adds the word
        /// Alert itself.
        /// </summary>
        public const string MsgCommander = "The Incident Commander has rejected the {0} sent by you.";
        public const string MsgCommander1 = "The Incident Commander has rejected the {0} Alert sent by you.";
        /// <summary>
        /// Fixed text. PinAlreadyExit below fills in the minutes from an argument instead.
        /// </summary>
        public const string Waiting15MinutMessage = "Please wait for 15 minutes before requesting a new temporary PIN.";
        public const string NewTempPinSuccessMsg = "New temporary PIN generated successfully.";
        public const string ErrNoTokenFound = "My Galdarix token not found.";
        /// <summary>
        /// Both operands are literals, so they are joined at compile time into one constant string
        /// and the + costs nothing at run time.
        /// </summary>
        public const string MsgPresenseApp = "Presence App works best when home/ power button is pressed on Android Nougat. We have enabled low power mode by default." +
                "You can change this setting from advanced settings screen";
        public const string MsgPresenseAppToTurnOffBT = "Presence App works best with hands-free mode except from Nougat. You can change this setting from advanced settings screen";
        public const string MsgBTUnlock = "Please turn ON location services for Remote-Unlock access.";
        public const string NoBuildingDetected = "Building not detected";
        public const string TimeDifferenceDetected = "Please enable automatic adjustment of time on your device for proper operation of GaldarixPresence.";
        public const string EmergencyPendingMessage = "The emergency initiated by you is under review.You will be contacted or notified soon.";
        public const string EmergencyInitiatedMessage= "Action will be taken and you will be notified.";
        public const string ActiveShooterDefaultMessage= "Active Shooter";
        /// <summary>
        /// One resolution text per incident type, each ending with the same two closing sentences.
        /// OtherResolved is the general case.
        /// </summary>
        public const string ActiveShooterResolved = "The shooter incident has been resolved. You may resume normal activities. Thank you for your cooperation.";
        public const string FireResolved = "The fire incident has been resolved. You may resume normal activities. Thank you for your cooperation.";
        public const string PowerOutageResolved = "The Power Outage situation has been resolved. You may resume normal activities. Thank you for your cooperation.";
        public const string WeatherResolved = "The Weather condition is now clear. You may resume normal activities. Thank you for your cooperation.";
        public const string SuspiciousActivityResolved = "The Suspicious Activity situation reported is now resolved. You may resume normal activities. Thank you for your cooperation.";
        public const string SuspiciousPackageResolved = "The Suspicious Package situation reported is now resolved. You may resume normal activities. Thank you for your cooperation.";
        public const string FacilityIssueResolved = "The Facility Issue has been resolved. You may resume normal activities. Thank you for your cooperation.";
        public const string Network_EmailOutageResolved = "The Network / Email Outage has been resolved. You may resume normal activities. Thank you for your cooperation.";
        public const string OtherResolved = "The emergency is resolved now. You may resume normal activities. Thank you for your cooperation.";
        public const string RejectMessageForOthers = "The Incident Commander has rejected your emergency report.";


        /// <summary>
        /// Texts with Dual in their name refer to two temporary PINs, one for the user and one for
        /// building staff. They stand in for single-PIN texts such as RegistrationDefaultMsg,
        /// ACLockMsg, PinAlreadyExit and PinExpired.
        /// </summary>
        public const string DualTempPinMsg = "Please enter the 6-digit temporary PIN emailed to you, and then enter temporary PIN emailed to your building staff. Both PINs will expire in 15 minutes.\t";
public const string ACLockDualMsg = "Too many incorrect attempts. Please wait 15 minutes, then request a new temporary PINs and try again.";
        /// <summary>
        /// string.Format(PinAlreadyExit, 3) gives "Please wait 3 minute to request new temporary
        /// PIN.". DualPinAlreadyExit formats the same way.
        /// </summary>
        public const string PinAlreadyExit = "Please wait {0} minute to request new temporary PIN.";
        public const string DualPinAlreadyExit = "Please wait {0} minute to request new temporary PINs.";
        public const string DualPinExpired = "One or both PINs have expired. Tap on New Temporary PIN below to generate new PINs.";
        public const string PinExpired = "This PIN has expired. Tap on Resend Temporary PIN below to generate a new PIN.";
        public const string WrongDualPINError = "One or both PINs does not match our records.";
        public const string NewDualPinGen = "New temporary PINs have been generated.";
        public const string UpdateReaderRefreshTime = "Error while updating the Reader List time";
        public const string ElevatorPreferences = "Elevator Floor Preferences";
        /// <summary>
        /// ChangeSettings and LocationFAQText match phrases quoted inside the location messages
        /// ("click Change Settings", "Location Services FAQs"). Changing a label here does not
        /// update those sentences.
        /// </summary>
        public const string ChangeSettings = "Change Settings";
        public const string NotNow = "Not Now";
        public const string LocationFAQText = "Location Services FAQs";
        public const string PermanentlyDismissReminders = "Permanently Dismiss Reminders";
        public const string RemindMeNextTime = "Remind Me Next Time";
        public const string CallElevatorRequestError = "Unable to Call Elevator. Please try again.";
        /// <summary>
        /// QueryHint and SearchByName hold the same text.
        /// </summary>
        public const string QueryHint = "Search by name";
        public const string AllBuildings = "All Buildings";
        public const string AllFloors = "All Floors";
        public const string SearchHint = "Search...";
        public const string NotificationBigText = "Please set a preferred destination floor for this building. Without this preference set, you will always have to open the app to select your floor.";
        public const string NotificationContentText = "Please set a preferred destination floor for this building. Without this preference set, you will always have to open the app to select your floor.";
        public const string ValidateUserErrorMsg = "Please enter a valid email address and mobile number";
        public const string PleaseRetry = "Please Retry";






        /// <summary>
        /// From here to NoLongerRegistered the members are static fields rather than const. Their
        /// values are read from this class at run time instead of being compiled into callers, and
        /// they can be reassigned, so they cannot serve as switch case labels or attribute
        /// arguments.
        /// </summary>
        public static string Allow = "Allow";
        public static string Welcome = "Welcome";
        public static string UpdateSettings = "Update Settings";
        public static string NoThanks = "No thanks";
        public static string BlueToothPopUpTitle = "Access Your Bluetooth";
        public static string LocationPopupTitle = "Use Your Location";
        public static string CameraPopupTitle = "Access Your Camera";
        public static string ActivityPopupTitle = "Access Your Physical Activity";
        public static string ReadPhoneStatePopupTitle = "Access Your Phone";
        public static string BackgroundLocationPopupTitle = "Update Location Settings";
        public static string NotificationPopupTitle = "Access Notifications";
        public static string NoEmergencyDocuments = "There are no emergency documents available for your building.";
        /// <summary>
        /// Once its two literals are joined, the text equals LocationMessageLessThanQ.
        /// </summary>
        public static string LocationMessage = "To enable hands-free operation (i.e. unlocking doors or controlling elevators without opening the app), please click Change Settings, and then enable the location permission." +
    "\r\n\r\nTo learn more about how Presence uses your location data, please see the Location Services FAQs in the Presence app menu.";

        /// <summary>
        /// The Bluetooth, camera, activity and phone-state texts match the PopupTitle members above
        /// by subject.
        /// </summary>
        public static string BluetoothMessage = "This app uses a Bluetooth Low Energy (BLE) signal to communicate with the nearby readers to unlock doors and operate elevators." +
            "\r\n\r\nTo use this app, you must allow it permission to communicate with other Bluetooth devices.";

        public static string CameraMessage = "To access the camera, please click Change Settings, and then enable camera permission.";


        public static string ActivityRecognitionMessage = "This app uses your physical activity data so that we can conserve your phone battery power." +
            "\r\n\r\nIf you give us this access, the app will only look for doors to unlock while you are in motion (e.g., not while you are sitting at your desk).";

        /// <summary>
        /// States the battery cost of denying the request made in ActivityRecognitionMessage.
        /// </summary>
        public static string ActivityRecognitionMessageWithLocationMessage = "If you choose to deny access to your physical activity, the app will drain your battery more quickly.";

        public static string BackgroundLocationMsg = "Allow us to use your location all the time so that we can unlock doors or operate elevators for you even when you do not have the app open (i.e., hands-free operations).";
        public static string ReadPhoneStateMsg = "GaldarixPresence needs access to make and manage phone calls so that we can unlock doors for you while you’re on a phone call and in case you need to call for help unlocking a door.";
        public static string UsersNotified = "Users notified";
        public static string NoUserstoNotify = "No user to notify";
        public static string SafetyStatus = "Safety Status";
        public static string BuildingLockdown = "Building Lockdown";
        public static string EmergencyResolution = "Resolve Emergency";
        public static string ImportantDocuments = "Important Documents";
        public static string ErrorOpenDoor = "Error while open the door. Please try again.";
        /// <summary>
        /// Same text as NoLongerResitered, which is a const.
        /// </summary>
        public static string NoLongerRegistered = "You are no longer registered on this device.";

        #region User Registration
        /// <summary>
        /// Ends with "User Type :" so the type value is appended after it.
        /// </summary>
        public const string CannotRegisterUser = "Can not register. User Type :";
        public const string InvalidEmailId = "Invalid email ID";
        public const string noClientInstalled = "There is no email client installed.";
        public const string InvalidPhone = "invalid phone number";
        /// <summary>
        /// A sentence fragment with no subject or period, which reads correctly only when joined
        /// after a phrase naming what did not match.
        /// </summary>
        public const string RecordMismatch = "does not match our records";
        public const string ContactClient = "Contact Client Services Team";
        public const string DeactivatedUser = "Your account is no longer active, please contact your authorizer for more information.";
        public const string TempPinExpired = "The temporary PIN you entered has expired";
        public const string YourTempPinExpire = "Your PIN has expired";
        public const string ValidPinExists = "Valid PIN already exists";
        public const string TapAgainToExit = "Tap back again to exit";
        public const string NewDeviceRegisteration = "New Device Registration";
        public const string Register = "Register";
        public const string RemoteUnlock = "Remote Unlock";
        public const string SearchByName = "Search by name";
        #endregion

        #region Android Experimental

        public const string NetworkUnavailable = "Network Connection Unavailable";
        public const string UnauthorizedUser = "You are not authorized to use the app on this device.";
        /// <summary>
        /// Same text as TerminatedUserMsgAPI, kept as separate constants for the pop-up case and
        /// the API case.
        /// </summary>
        public const string TerminatedUserMsgPopUp = "Your account has been terminated, please contact your authorizer for more information.";
        public const string TerminatedUserMsgAPI = "Your account has been terminated, please contact your authorizer for more information.";
        /// <summary>
        /// Ends in a colon with no trailing space, so a joined path follows straight after it.
        /// </summary>
        public const string DBErrorMsg = "Could not open database file:";
        /// <summary>
        /// ArgumentExceptionMsg2 is a parameter name, not a sentence. The pair fits the (message,
        /// paramName) arguments of ArgumentException's constructor.
        /// </summary>
        public const string ArgumentExceptionMsg1 = "Must be specified";
        public const string ArgumentExceptionMsg2 = "databasePath";
        /// <summary>
        /// These are SQL keyword fragments rather than messages. Neither ends in a space, so the
        /// text joined after them must begin with one before the table name.
        /// </summary>
        public const string DropTableMsg = "drop table if exists";
        public const string CreateTableMsg = "create table if not exists";
        public const string ExceptionMsg = "All the columns in an index must have the same value for their Unique property";
        public const string LambdaExMsg = "The lambda expression 'property' should point to a valid Property";
        public const string UnopenedDBError = "Cannot create commands from unopened database";
        public const string TransactionErrorMsg = "Cannot begin a transaction while already in a transaction.";
        public const string SavePointError = "savePoint is not valid, and should be the result of a call to SaveTransactionPoint.";
        /// <summary>
        /// An SQL fragment, as in INSERT OR REPLACE, with no surrounding spaces.
        /// </summary>
        public const string OrReplaceText = "OR REPLACE";
        /// <summary>
        /// Pairs with PKError: UpdateError + "Item" + PKError reads "Cannot update Item: it has no
        /// PK". DeleteError fits the same pattern.
        /// </summary>
        public const string UpdateError = "Cannot update ";
        public const string PKError = ": it has no PK";
        public const string DeleteError = "Cannot delete ";
        /// <summary>
        /// A prefix ending in a space, to be followed by the query being run. ExecutingText plays
        /// the same role for a command.
        /// </summary>
        public const string ExecutingQueryText = "Executing Query: ";
        /// <summary>
        /// TypeError, ReadError, OrderByEx, MemberExprText, CompileError, CompileNullBinaryExpError
        /// and SQLError also end in a space, so the offending type or expression can follow.
        /// </summary>
        public const string TypeError = "Cannot store type: ";

        public const string ReadError = "Don't know how to read ";
        public const string ExecutingText = "Executing: ";
        public const string PredicateEx = "Must be a predicate";
        public const string OrderByEx = "Order By does not support: ";
        public const string ExpNULLEx = "Expression is NULL";
        public const string CompileExpEx = "Member access failed to compile expression";
        public const string MemberExprText = "MemberExpr: ";

        public const string CompileError = "Cannot compile: ";
        public const string CompileNullBinaryExpError = "Cannot compile Null-BinaryExpression with type ";
        public const string SQLError = "Cannot get SQL for: ";
        public const string AppVersionError = "This version of the App has been discontinued.  Please get a new version from the Galdarix Technology Group.";

        public const string SiteKeyError = "InstID Provided does not have a Site Key.  Provide another InstID, or try again in a few seconds.";
        public const string TempKAPIError = "Bad interaction with TempK API.  Try again in a few seconds.";
        /// <summary>
        /// Short identifier-like values rather than sentences. AuthorizationText equals the
        /// standard HTTP Authorization header name.
        /// </summary>
        public const string RequestTokenText = "RequestToken";
        public const string SecurityTokenText = "SecurityToken";
        public const string AuthorizationText = "Authorization";
        public const string GimbalTokenText = "GimbalToken";
        public const string SuccessText = "Success";
      
        public const string TempPinMsg = "Temporary PIN gererated successfully.";
        public const string SetPinMsg = "Set PIN successful";
        public const string InstallPDFViewer = "Please Install PDF viewer first.";
        public const string UnabletoOpenDoc = "Unable to open document.";
        public const string DetectingLocation = "Detecting current location.Please wait.";

        /// <summary>
        /// Reader outcome texts for PKOC door opening: one success and three failure causes. The
        /// failures differ by whether the signature was verified and whether access was granted.
        /// </summary>
        public const string PKOC_OpenDoorSuccess = "PKOC Reader Success - Obfuscated flow";
        public const string PKOC_OpenDoorFailureUnknownReason = "PKOC reader failure - Unknown reason";
        public const string PKOC_OpenDoorFaiureAccessDenied = "PKOC reader failure - Signature Verified but Access denied";
        public const string PKOC_OpenDoorFailureSignatureFailedAccessDenied = "PKOC reader failure - Signature not Verified and Access denied";
        /// <summary>
        /// Each ECDHE text is the prefix "PKOC_Reader_ECDHE, " followed by an outcome. The error
        /// texts state their own rules: sequence numbers must run 1, 2, 3 with no gap (1 then 3
        /// fails), and the encrypted length must be a multiple of 16 (32 passes, 40 fails).
        /// </summary>
        public const string PKOC_ECDHE_SUCCESS = "PKOC_Reader_ECDHE, Success";
        public const string PKOC_ECDHE_FAILURE = "PKOC_Reader_ECDHE, Failure";
        public const string PKOC_ECDHE_SequenceError = "PKOC_Reader_ECDHE, Sequence number error (did not begin at 1 , or non-consecutive)";
        public const string PKOC_ECDHE_LengthError = "PKOC_Reader_ECDHE, Length error 'tlv_encrypted' is not a multiple of 16";
        public const string PKOC_ECDHE_EncryptionKeyError = "PKOC_Reader_ECDHE, Encryption key not yet established";
        public const string PKOC_ECDHE_InternalError = "PKOC_Reader_ECDHE, Internal error";
        public const string PKOC_ECDHE_Unknown = "PKOC_Reader_ECDHE, Unknown error";
        public const string UnlockDoor = "Unlock Door";
        public const string Cancel = "Cancel";
        public const string UsePIN = "Use PIN";
        /// <summary>
        /// The values equal the member names, so they read as keys rather than display text.
        /// </summary>
        public const string agreeEULA = "agreeEULA";
        public const string agreeTermAndCondiction = "agreeTermAndCondiction";

        public const string welcomeTitle = "Welcome to Harborview Properties";
        public const string NoSimInstalled = "No SIM card installed";
        /// <summary>
        /// The value ends with a query parameter name and "=", so text joined directly after it
        /// becomes that parameter's value. DsPrefix and noncePrefix begin with "&amp;", and each
        /// adds one more parameter, as in Sourceurl + id + DsPrefix + ds + noncePrefix + n.
        /// </summary>
        public const string Sourceurl = "https://portal.example/redirect/navigatetoalertapp?chguid=";
        public const string DsPrefix = "&DS=";
        public const string noncePrefix = "&nonce=";
        /// <summary>
        /// A static field, unlike the const members around it in this region.
        /// </summary>
        public static string NotValidPKOCAttribute = "Not a valid PKOC attributes.";
        #endregion
    }
}
