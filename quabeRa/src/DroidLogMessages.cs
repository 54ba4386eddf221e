/*
 * Holds the fixed text of log messages for the Android side of the app in two static classes.
 * DroidLogMessages keeps the message bodies, and DroidLogMethod keeps strings that match method
 * names such as OnCreate or StartScan. Bodies that contain {0}, {1} and so on are composite format
 * strings, so they must be filled through string.Format or an equivalent. That call needs at least
 * as many arguments as the highest index plus one, or it throws a FormatException. Bodies without
 * braces can be logged as they are, and neither class holds any state beyond these read-only
 * values.
 */
using System;
using System.Linq;

namespace quabeRa
{
    /// <summary>
    /// The fields are static readonly rather than const, so they are set once when the class is
    /// first used and cannot serve as switch case labels or attribute arguments. Changing a value
    /// changes every log line that uses it.
    /// </summary>
    public static class DroidLogMessages
    {
        // Generic log message 
        public static readonly string SCNTIMERNULL = "ScanTimer is null";
        /// <summary>
        /// Takes two arguments, due time then period. For example string.Format(SCNTIMERSETTIME, 0,
        /// 5000) gives "ScanTimer is set to due time 0 and period 5000". The text names no unit, so
        /// the values appear exactly as passed.
        /// </summary>
        public static readonly string SCNTIMERSETTIME = "ScanTimer is set to due time {0} and period {1}";
        public static readonly string DOORTIMERNULL = "DoorProcessTimer is null";
        /// <summary>
        /// Same two-argument pattern as SCNTIMERSETTIME, with due time first and period second.
        /// </summary>
        public static readonly string DOORTIMERSETTIME = "DoorProcessTimer is set to due time {0} and period {1}";
        /// <summary>
        /// Takes one argument, placed after the colon; ERRINCREATEBLESVC below follows the same
        /// pattern.
        /// </summary>
        public static readonly string ERRORINREGGEOFNC = "Error in register geofence : {0}";
        public static readonly string ERRINCREATEBLESVC = "Error in create ble service instance: {0}";
        /// <summary>
        /// Two arguments: {0} is shown as the trace and {1} as the message. STACKTRACEANDMESSAGE
        /// below holds the same pair with a line break between them.
        /// </summary>
        public static readonly string TRACEANDMESSAGE = "Trace : {0} and Message {1}";
        public static readonly string BLESVCDESTROYED = "BLE service Destroyed";

        /// <summary>
        /// These four carry the OnStartCommand: prefix inside the text itself and take no
        /// arguments, so they can be logged without formatting.
        /// </summary>
        public static readonly string SVCALLREADYRUNNING = "OnStartCommand: The service is already running.";
        public static readonly string SVCSTARTING = "OnStartCommand: The service is starting.";
        public static readonly string SVCSTOPPING = "OnStartCommand: The service is stopping.";
        public static readonly string TIMERRESTARTING = "OnStartCommand: Restarting the timer.";

        /// <summary>
        /// Two arguments, the sensor first and the exception second; passing only one throws a
        /// FormatException when formatted.
        /// </summary>
        public static readonly string PROBLEMTOREGISTERSENSOR = "Problem to register sensor : {0} and ex is : {1}";

        /// <summary>
        /// One argument, the count, inserted after the colon.
        /// </summary>
        public static readonly string NOOFDEVICESDISCOVERED = "No of devices discovered : {0}";

        /// <summary>
        /// One argument, shown after the word SCN at the end of the text.
        /// </summary>
        public static readonly string DISCOVEREDDEVICENULLORZERO = "DiscoveredDevices is either null or count is 0 and SCN {0}";

        /// <summary>
        /// The \n escape puts the message on its own line after the trace, so this entry spans two
        /// lines in the log.
        /// </summary>
        public static readonly string STACKTRACEANDMESSAGE = "Ex trace: {0} \n Message : {1}";

        /// <summary>
        /// These asterisk-framed messages take no arguments, and the asterisks are part of the
        /// string, so they appear in the log.
        /// </summary>
        public static readonly string JUSTWAITINGFORAGTTCBK = "******Just waiting for gatt connection callback******";
        public static readonly string SCNTIMERCALLED = "******Scan tick timer called******";
        public static readonly string BTADPTRNOTENABLED = "******_bluetoothAdapter is not enabled ******";
        public static readonly string LPMSCNTIMEELAPSED = "******Low power mode scan time elapsed now******";
        public static readonly string FOREGROUNDMODEENABLED = "******Foreground mode enabled and screen off ******";
        public static readonly string DEVICENOTINMOVEMENT = "******Device not in movement******";

        /// <summary>
        /// STARTWTFOR and WTFOR each take one argument; BGNSCNPROCESS takes none.
        /// </summary>
        public static readonly string STARTWTFOR = "Start Waiting for : {0}";
        public static readonly string WTFOR = "Wait for : {0}";
        public static readonly string BGNSCNPROCESS = "Begin scan process";

        /// <summary>
        /// One argument, the scan length, which the text labels MS; the value is inserted as
        /// passed, without any conversion.
        /// </summary>
        public static readonly string STARTSCANFOR = "STARTING SCAN FOR FOR {0} MS";
        public static readonly string STOPSCANNING = "***********Stopping scan************";

        /// <summary>
        /// Two arguments, RSSI then reader id. The iBeacon variant below takes three: RSSI, then
        /// major, then minor.
        /// </summary>
        public static readonly string PROCESSINGDEVICE = "Processing Device with {0} Rssi and ReaderID {1}";
        public static readonly string PROCESSINGiBEACON = "Processing iBeacon with {0} Rssi and major {1}, minor {2}";

        public static readonly string WHITELISTNULL = "CustomReaderWhiteList is null";

        /// <summary>
        /// One argument, the value being returned, inserted at the end of the sentence.
        /// </summary>
        public static readonly string UUIDNOTRECOGNISE = "Not a UUID we recognise. Lets return {0}";
        public static readonly string IKNOWUUID = "I know this UUID";
        public static readonly string FEASYBEACON = "It's a feasy beacon..";
        public static readonly string EDDYSTONEDONTACCESS = "eddystone dont have access";
        public static readonly string EDDYSTONEACCESS = "eddystone have access";

        /// <summary>
        /// Each of these takes one argument except READERISINMYWHITELIST, which takes two and shows
        /// the second in parentheses after the first.
        /// </summary>
        public static readonly string NOTAVALIDREADER = "Reader id is not a valid id {0}";
        public static readonly string READERNOTINMYWHITELIST = "Reader not in my whitelist {0}";
        public static readonly string READERISINMYWHITELIST = "Reader is in my white list: {0} ({1}) ";
        public static readonly string ALERTINITIATEDBYUSER = "Alert is initiated by user";
        /// <summary>
        /// The -90 in the text is fixed wording and does not follow {0}; {0} is whatever value the
        /// caller passes.
        /// </summary>
        public static readonly string RSSILESSTHAN90 = "The rssi is less than -90, i can't process this {0}";
        /// <summary>
        /// Two arguments: {0} goes before sec as the interval and {1} at the end of the sentence.
        /// </summary>
        public static readonly string OPENDTHISDOORINLAST = "I opened this door in last {0}  sec. No action taken {1}.";
        public static readonly string RSSIISLESSTHANPRESENCE = "Rssi is less than presence Rssi. So no action ";

        /// <summary>
        /// Two arguments, written one after the other after the flag name, separated by a single
        /// space.
        /// </summary>
        public static readonly string EPACK = "scanRecord.EPAckFlag {0} {1}";
        /// <summary>
        /// The 30 seconds here is fixed wording, not a placeholder, so it does not change with any
        /// timer value.
        /// </summary>
        public static readonly string DPSHIGH = "DPS high Presence already written on this reader in last 30 seconds. Return...";
        /// <summary>
        /// These two differ only in the number written in the text, 2 or 3, and neither takes
        /// arguments.
        /// </summary>
        public static readonly string NOTASSIGNED = "Return 2 because is assigned is false";
        public static readonly string NOTASSIGNED3 = "Return 3 because is assigned is false";
        /// <summary>
        /// Six arguments in order {0} to {5}, each written straight after its letter with no space.
        /// For example string.Format(DATA, -70, -59, 3, 1, 0, 1) gives "R-70, Tx-59, C3, P1, F0,
        /// A1". Passing fewer than six throws a FormatException.
        /// </summary>
        public static readonly string DATA = "R{0}, Tx{1}, C{2}, P{3}, F{4}, A{5}";
        /// <summary>
        /// These three begin with a space, so the formatted text starts with a blank.
        /// MODEOFOPERATION takes two arguments, reader then mode.
        /// </summary>
        public static readonly string READERCLICKED = " {0} Reader clicked to open";
        public static readonly string ELEVATORFLAG = " {0} Reader  Elevator flag is true";
        public static readonly string MODEOFOPERATION = " Mode of operation of reader {0} is: {1}";
        public static readonly string NOACTION = "No action zone before. No action";
        public static readonly string LEQPRESENCE = "LEQ - Writing presence {0}";
        public static readonly string INSURESHOT = "In sure shot zone  {0}";
        /// <summary>
        /// Three arguments: {0} goes before the word zone, and {1} and {2} follow it, separated by
        /// spaces.
        /// </summary>
        public static readonly string INZONE = "In {0} zone {1} {2}";

        public static readonly string KPRUNNING = "Galdarix Presence is running";
        /// <summary>
        /// One argument; the 1 sec in the text is fixed wording.
        /// </summary>
        public static readonly string OPENEDDOORBEFOREONESEC = "I opened this door in last 1 sec but EPAckflag is false  {0}.";
        /// <summary>
        /// Three arguments, labelled RRR, PF and SL in that order.
        /// </summary>
        public static readonly string FACTORDATA = "Exit Reader RRR : {0}, PF :{1}, ,SL {2}";

        public static readonly string EXCEPTIONINRESETRSSI = "Exception in ResetRssiAsPerSettings";

        public static readonly string SENSORASKINGFORSTARTSCAN = "Sensor is asking  ***STARTING SCAN ***";
        public static readonly string SCANFAILURE = "***ScanFailure -ApplicationRegistrationFailed***";

        /// <summary>
        /// SCREENSTATUS and ISSCREENON each take one argument; string.Format writes a bool argument
        /// as True or False.
        /// </summary>
        public static readonly string SCREENSTATUS = "Screen status is {0}";
        public static readonly string RESTARTINGAPP = "Restarting Application";
        public static readonly string RESTARTINGSVC = "Restarting Service";

        public static readonly string ISSCREENON = "Is screen on: {0}";

        public static readonly string CONNECTIONSTATE = "Got Connection state : {0}";
        /// <summary>
        /// One argument, the count, inserted between "callback" and "times".
        /// </summary>
        public static readonly string GOTDISCONNECTEDCALLBACK = "Got GATT disconnected callback {0} times for this device.";
        /// <summary>
        /// One argument. If an enum value is passed, string.Format writes its member name, or the
        /// number if the value matches no member.
        /// </summary>
        public static readonly string GATTERROR = "Got GATT error with GattStatus as :{0} ";
        public static readonly string UNREGISTERDEVICE = "Trying to unregister device from runtime";
        public static readonly string DISPOSEGATTOBJECT = "Trying to dispose GATT objects";
        public static readonly string DISCOVERSERVICES = "Good GATT, lets discover its services ";
        public static readonly string CALLINGDS = "Calling discover services ";
        public static readonly string GATTNULLSTARTSCN = "GATT is null ******************Starting Scan in*****************";
        public static readonly string REFRESHKEY = "Presence app needs to be restarted to refresh your access keys.";
        public static readonly string CALLGATTDISCONNECT = "Calling Gatt Disconnect";
        public static readonly string CALLGATTCLOSE = "Calling Gatt Close";
        public static readonly string ERRORINDISCONNECTINGGATT = "Error  in disconnecting GATT.";
        public static readonly string STARTSCN = "  ******************Starting Scan *****************";
        public static readonly string SERVICENULL = "Got required services null.. Retring to get required service";
        public static readonly string AGAINSERVICENULL = "Again got required services null";
        public static readonly string CHARACTERISTICSNULL = "Got reqCharacteristics null";
        public static readonly string CHARACTERISTICSDATANULL = "Got characteristics data null";
        public static readonly string CHARACTERISTICWRITTEN = "******  Hurray, Writting characteristics. DONE******";
        /// <summary>
        /// One argument, the elapsed time, which the text labels MS.
        /// </summary>
        public static readonly string ACTIONTAKENTOPERFORMACTION = "****** Total Time To Perform Action: {0} MS******";

    }


    /// <summary>
    /// Holds method-name strings, most of them equal to their field name written in mixed case.
    /// ONCONNECTIONSTATECHANGE, RESTARTPROCESS, DISCONNECTGATTS, ONSERVICESDISCOVERED and
    /// ONHANDLEINTENT also carry a prefix before the method name.
    /// </summary>
    public static class DroidLogMethod
    {
        public static readonly string SETSCANTIMER = "SetScanTimer";
        public static readonly string SETDOORTIMER = "SetDoorTimer";

        
        public static readonly string ONCREATE = "OnCreate";
        public static readonly string ONDESTROY = "OnDestroy";
        public static readonly string STARTSERVICEASFOREGROUND = "StartServiceAsForeground";
        public static readonly string UNREGISTERFOREGROUNDSERVCIE = "UnRegisterForegroundServcie";

        public static readonly string ONSTARTCOMMAND = "OnStartCommand";
        public static readonly string REGISTERSENSOR = "RegisterSensor";
        public static readonly string CHECKEMERGENCYINITIATED = "CheckEmergencyInitiated";
        public static readonly string CHECKLOWPOWERMODE = "CheckLowPowerMode";

        public static readonly string DOORTIMERTICK = "DoorTimerTick";
        public static readonly string SCANTIMERTICK = "ScanTimerTick";

        public static readonly string ERROR = "Error";

        public static readonly string STOPBLESCANNER = "StopBleScanner";
        public static readonly string DOORFUNCTION = "DoorFunction";

        /// <summary>
        /// This field is named in lower camel case unlike the rest, so references must spell it
        /// processiBeacons exactly.
        /// </summary>
        public static readonly string processiBeacons = "processiBeacons";
        public static readonly string PROCESSDOOR = "ProcessDoor";
        public static readonly string RESETELEVATORFLAG = "ResetElevatorFlag";
        public static readonly string RETRYALLFAILEDGEOFENCE = "RetryAllFailedGeofence";
        public static readonly string WRITECREDENTIALS = "WriteCredentials";
        public static readonly string WRITEPRESENCE = "WritePresence";
        public static readonly string GALDARIX = "Galdarix";

        public static readonly string UNLOCKKPKREADER = "unlockKPKReader";
        public static readonly string RESETRSSIASPERSETTINGS = "ResetRssiAsPerSettings";

        public static readonly string STARTSERVICEONSENSOR = "StartServiceOnSensor";

        public static readonly string ONSCANRESULT = "OnScanResult";
        public static readonly string ONBATCHSCANRESULTS = "OnBatchScanResults";
        /// <summary>
        /// The field name ends in RESULTS while its value ends in Result, so the logged text is
        /// singular.
        /// </summary>
        public static readonly string ONPENDINGINTENTSCANRESULTS = "OnPendingIntentScanResult";
        
        public static readonly string ONSCANFAILED = "OnScanFailed";
        public static readonly string ONSCANFAILEDOFPENDINGINTENT = "OnScanFailedOfPendingIntent";
        
        public static readonly string STARTSCAN = "StartScan";
        public static readonly string STOPSCAN = "StopScan";

        public static readonly string ONCONNECTIONSTATECHANGE = "BleGattCallback-OnConnectionStateChange";
        /// <summary>
        /// The value adds RestartProcess() after a colon, so it names both the callback and the
        /// step inside it.
        /// </summary>
        public static readonly string RESTARTPROCESS = "BleGattCallback-OnConnectionStateChange: RestartProcess()";
        public static readonly string DISCONNECTGATTS = "BleGattCallback-DisconnectGatt";
        public static readonly string ONSERVICESDISCOVERED = "BleGattCallback - OnServicesDiscovered";
        public static readonly string ONCHARACTERISTICWRITE = "OnCharacteristicWrite";

        /// <summary>
        /// The value uses a Name:Method() form, unlike the BleGattCallback entries, which use a
        /// hyphen.
        /// </summary>
        public static readonly string ONHANDLEINTENT = "UpdateReaderListService:OnHandleIntent()";

        public static readonly string ENQUEUEWORK = "EnqueueWork";
    }
}
