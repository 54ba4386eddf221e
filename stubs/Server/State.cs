// Stands in for the building-access service's store: the site it is seeded from (stubs/site.json:
// enterprise, building, readers, cardholders) and what it learns while it runs (sessions, PINs,
// cards, events, emergencies, files). Everything lives in memory.
using Galdarix.Ble.DataContracts;
using Galdarix.Ble.DataContracts.Response;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace StandIn.Server
{
    /// <summary>
    /// The site file: lifetimes and limits, the enterprise, its buildings, readers and cardholders.
    /// </summary>
    public class Site
    {
        /// <summary>Minutes a security token stays valid.</summary>
        public int TokenLifetimeMinutes { get; set; } = 1440;

        /// <summary>Minutes a temporary PIN stays valid.</summary>
        public int TempPinLifetimeMinutes { get; set; } = 15;

        /// <summary>Wrong entries allowed before a temporary PIN is voided.</summary>
        public int TempPinTries { get; set; } = 3;

        /// <summary>Temporary PINs sent to one user within one PIN lifetime.</summary>
        public int TempPinSendLimit { get; set; } = 3;

        /// <summary>Minutes a one-time password stays valid.</summary>
        public int OtpLifetimeMinutes { get; set; } = 15;

        /// <summary>Wrong entries allowed before a one-time password is voided.</summary>
        public int OtpTries { get; set; } = 5;

        /// <summary>The enterprise the site belongs to.</summary>
        public SiteEnterprise Enterprise { get; set; }

        /// <summary>The enterprise's buildings.</summary>
        public List<SiteBuilding> Buildings { get; set; } = new List<SiteBuilding>();

        /// <summary>The readers (doors) of the buildings.</summary>
        public List<SiteReader> Readers { get; set; } = new List<SiteReader>();

        /// <summary>The enterprise's cardholders.</summary>
        public List<Cardholder> Cardholders { get; set; } = new List<Cardholder>();
    }

    /// <summary>
    /// The enterprise: its ids, subscriptions (module ids), configuration and emergency texts.
    /// </summary>
    public class SiteEnterprise
    {
        /// <summary>Enterprise id.</summary>
        public int EnterpriseId { get; set; }

        /// <summary>Enterprise name.</summary>
        public string EnterpriseName { get; set; }

        /// <summary>Institution id of the cardholders.</summary>
        public int InstId { get; set; }

        /// <summary>Enterprise flag sent with the cardholder details.</summary>
        public int EnterpriseFlag { get; set; }

        /// <summary>Whether the institution has the instant alert.</summary>
        public bool InstAlertEnabled { get; set; }

        /// <summary>Newest app version.</summary>
        public string AppLatestVersion { get; set; }

        /// <summary>Support e-mail shown on the contact screen.</summary>
        public string SupportEmail { get; set; }

        /// <summary>Support phone shown on the contact screen.</summary>
        public string SupportPhone { get; set; }

        /// <summary>Live-update bits of new emergencies (1 type, 2 live).</summary>
        public int EnableLiveUpdates { get; set; }

        /// <summary>Modules the enterprise subscribes to.</summary>
        public List<SiteSubscription> Subscriptions { get; set; } = new List<SiteSubscription>();

        /// <summary>Configuration properties (PropertyId 5 = mode of operation).</summary>
        public List<EnterpriseConfiguration> Configuration { get; set; } = new List<EnterpriseConfiguration>();

        /// <summary>Device attributes (1 = calibration).</summary>
        public List<DeviceAttribute> DeviceAttributes { get; set; } = new List<DeviceAttribute>();

        /// <summary>Feature flags.</summary>
        public List<Feature> Features { get; set; } = new List<Feature>();

        /// <summary>Emergency types with their messages.</summary>
        public List<SiteEmergencyType> EmergencyTypes { get; set; } = new List<SiteEmergencyType>();

        /// <summary>Documents for emergencies.</summary>
        public List<EmergencyDoc> EmergencyDocs { get; set; } = new List<EmergencyDoc>();

        /// <summary>Notifications sent to every cardholder.</summary>
        public List<NotificationDetail> Notifications { get; set; } = new List<NotificationDetail>();

        /// <summary>Cardholders in the enterprise's alert test group.</summary>
        public List<int> TestGroupCardholderIds { get; set; } = new List<int>();

        /// <summary>The daily questionnaire (null when the enterprise has none): its questions,
        /// texts and modules; whom it asks is set per cardholder.</summary>
        public CovidQuestionnaireResponse Questionnaire { get; set; }

        /// <summary>Incident notices with their videos.</summary>
        public List<SiteIncident> Incidents { get; set; } = new List<SiteIncident>();

        /// <summary>When the app asks for a store review (null: never).</summary>
        public AppReviewSetting AppReviewSetting { get; set; }
    }

    /// <summary>
    /// One module subscription.
    /// </summary>
    public class SiteSubscription
    {
        /// <summary>Module id.</summary>
        public int ModuleId { get; set; }

        /// <summary>Module name.</summary>
        public string ModuleName { get; set; }

        /// <summary>Module flags (64 = listed after registration).</summary>
        public int ModuleFlag { get; set; }
    }

    /// <summary>
    /// One emergency type with its subject and message.
    /// </summary>
    public class SiteEmergencyType
    {
        /// <summary>The type.</summary>
        public EmergencyType EmergencyType { get; set; }

        /// <summary>Name shown in the type list.</summary>
        public string Name { get; set; }

        /// <summary>Message subject.</summary>
        public string Subject { get; set; }

        /// <summary>Message body.</summary>
        public string Body { get; set; }

        /// <summary>1 when cardholders may raise it.</summary>
        public int EnableForCardHolder { get; set; }
    }

    /// <summary>
    /// A building with its location, floors and zones.
    /// </summary>
    public class SiteBuilding
    {
        /// <summary>Building id.</summary>
        public int BuildingId { get; set; }

        /// <summary>Building number.</summary>
        public string BuildingNumber { get; set; }

        /// <summary>Street address.</summary>
        public string BuildingAddress { get; set; }

        /// <summary>Latitude of the geofence centre.</summary>
        public decimal Latitude { get; set; }

        /// <summary>Longitude of the geofence centre.</summary>
        public decimal Longitude { get; set; }

        /// <summary>Geofence radius in metres.</summary>
        public int Radius { get; set; }

        /// <summary>Emergency phone number.</summary>
        public string EmergencyNumber { get; set; }

        /// <summary>Whether commanders can lock the building down.</summary>
        public bool LockdownEnabled { get; set; }

        /// <summary>The floors.</summary>
        public List<SiteFloor> Floors { get; set; } = new List<SiteFloor>();

        /// <summary>The zones.</summary>
        public List<SiteZone> Zones { get; set; } = new List<SiteZone>();

        /// <summary>Modules the building's institution subscribes to (73 = smart elevator).</summary>
        public List<SiteSubscription> Subscriptions { get; set; } = new List<SiteSubscription>();
    }

    /// <summary>
    /// A floor of a building.
    /// </summary>
    public class SiteFloor
    {
        /// <summary>Floor id.</summary>
        public int FloorId { get; set; }

        /// <summary>Floor number.</summary>
        public int FloorNumber { get; set; }

        /// <summary>Floor name.</summary>
        public string Description { get; set; }

        /// <summary>Elevator button of the floor (null where no smart elevator serves it).</summary>
        public string ButtonLabel { get; set; }

        /// <summary>Elevator floor code.</summary>
        public string FloorCode { get; set; }

        /// <summary>Elevator type.</summary>
        public int ElevatorType { get; set; }
    }

    /// <summary>
    /// A zone of a building, on one floor.
    /// </summary>
    public class SiteZone
    {
        /// <summary>Zone id.</summary>
        public int ZoneId { get; set; }

        /// <summary>Zone name.</summary>
        public string Name { get; set; }

        /// <summary>The floor the zone is on.</summary>
        public int FloorId { get; set; }
    }

    /// <summary>
    /// A reader (door): identity, place, radio settings and secrets.
    /// </summary>
    public class SiteReader
    {
        /// <summary>Reader id, also advertised.</summary>
        public int ReaderId { get; set; }

        /// <summary>Door protocol: PKOC-ECDHE, PKOC, Legacy or Remote (no radio).</summary>
        public string Protocol { get; set; }

        /// <summary>Designator.</summary>
        public string ReaderDesignator { get; set; }

        /// <summary>Door name.</summary>
        public string Description { get; set; }

        /// <summary>Building.</summary>
        public int BuildingId { get; set; }

        /// <summary>Floor.</summary>
        public int FloorId { get; set; }

        /// <summary>Zone.</summary>
        public int ZoneId { get; set; }

        /// <summary>Advertised service UUID (null for a door without radio).</summary>
        public string ServiceUUID { get; set; }

        /// <summary>Reader type bits.</summary>
        public int ReaderType { get; set; }

        /// <summary>Reader configuration bits.</summary>
        public int ReaderConfigType { get; set; }

        /// <summary>Manufacturer number (6 hex digits).</summary>
        public string ManufacturerNumber { get; set; }

        /// <summary>Presence RSSI offset.</summary>
        public short PresenceRssi { get; set; }

        /// <summary>Fast-scan RSSI offset.</summary>
        public short FastScanRssi { get; set; }

        /// <summary>Action RSSI offset.</summary>
        public short ActionRssi { get; set; }

        /// <summary>Beacon object id: Major in the high 16 bits, Minor in the low.</summary>
        public int vObjectID { get; set; }

        /// <summary>Whether the door opens from the service (UnlatchDoor, BLERemoteUnlock).</summary>
        public bool IsRemoteUnlock { get; set; }

        /// <summary>Secret (hex) the daily BLE keys are derived from.</summary>
        public string BleKeySecret { get; set; }

        /// <summary>PKOC-ECDHE: the reader's private key (hex, 32 bytes).</summary>
        public string PrivateKey { get; set; }

        /// <summary>PKOC-ECDHE: the reader's public key, hex of 04‖X‖Y.</summary>
        public string PublicKey { get; set; }

        /// <summary>PKOC v1: the source GUID the reader sends.</summary>
        public string SourceGuid { get; set; }

        /// <summary>PKOC v1: the obfuscation GUID of that source.</summary>
        public string ObfuscatedGuid { get; set; }
    }

    /// <summary>
    /// An incident notice with its video, to everyone (CardholderIds null) or to some cardholders.
    /// </summary>
    public class SiteIncident
    {
        /// <summary>Its id.</summary>
        public string IncidentIds { get; set; }

        /// <summary>Subject.</summary>
        public string Subject { get; set; }

        /// <summary>Text.</summary>
        public string Body { get; set; }

        /// <summary>When (UTC, yyyy-MM-ddTHH:mm:ss).</summary>
        public string IncidentDate { get; set; }

        /// <summary>The video.</summary>
        public string VideoUrl { get; set; }

        /// <summary>Its recipients, or null for everyone.</summary>
        public List<int> CardholderIds { get; set; }
    }

    /// <summary>
    /// A cardholder: seeded from the site file, then changed by the calls it makes.
    /// </summary>
    public class Cardholder
    {
        /// <summary>Cardholder id.</summary>
        public int CardholderId { get; set; }

        /// <summary>The cardholder's GUID.</summary>
        public string CardHolderGUID { get; set; }

        /// <summary>First name.</summary>
        public string FirstName { get; set; }

        /// <summary>Last name.</summary>
        public string LastName { get; set; }

        /// <summary>E-mail, the login.</summary>
        public string EmailId { get; set; }

        /// <summary>Mobile number, digits only.</summary>
        public string MobileNumber { get; set; }

        /// <summary>Dialling code.</summary>
        public string CountryCode { get; set; }

        /// <summary>User type number (2 = authorizer/employee).</summary>
        public int UserType { get; set; }

        /// <summary>Incident commander.</summary>
        public bool IsIc { get; set; }

        /// <summary>Suspended accounts get the suspended message on every call.</summary>
        public bool Suspended { get; set; }

        /// <summary>Default building.</summary>
        public int BuildingId { get; set; }

        /// <summary>Readers the cardholder may open.</summary>
        public List<int> ReaderIds { get; set; } = new List<int>();

        /// <summary>Card id of the app card (format 32).</summary>
        public string CardID { get; set; }

        /// <summary>External number of the cards.</summary>
        public string ExternalNumber { get; set; }

        /// <summary>Card id of the PKOC card (format 53).</summary>
        public string PkocCardID { get; set; }

        /// <summary>PIN for alerts and lockdown (the app keeps one PIN: setting the app PIN sets it too).</summary>
        public string AlertPin { get; set; }

        /// <summary>When the cardholder registered for alerts (UTC), or null.</summary>
        public DateTime? AlertRegistrationTime { get; set; }

        /// <summary>Registered on a phone.</summary>
        public bool Registered { get; set; }

        /// <summary>The app PIN.</summary>
        public string Pin { get; set; }

        /// <summary>The temporary PIN last sent, its expiry and wrong entries.</summary>
        public string TempPin { get; set; }

        /// <summary>When the temporary PIN expires (UTC).</summary>
        public DateTime TempPinExpires { get; set; }

        /// <summary>Wrong entries of the temporary PIN.</summary>
        public int TempPinTries { get; set; }

        /// <summary>Temporary PINs sent since TempPinWindowStart.</summary>
        public int TempPinSends { get; set; }

        /// <summary>Start of the current sending window (UTC).</summary>
        public DateTime TempPinWindowStart { get; set; }

        /// <summary>The virtual card GUID issued at registration.</summary>
        public string VirtualCard { get; set; }

        /// <summary>The phone's PKOC public key (uppercase hex of 04‖X‖Y).</summary>
        public string PKOC { get; set; }

        /// <summary>The phone's NFC PKOC key.</summary>
        public string NFCPKOC { get; set; }

        /// <summary>Push registration id of the phone.</summary>
        public string DeviceRegistrationID { get; set; }

        /// <summary>Phone model, manufacturer, OS and app version.</summary>
        public string Device { get; set; }

        /// <summary>Last reader-list refresh (UTC).</summary>
        public DateTime? ReaderRefreshTime { get; set; }

        /// <summary>Saved preferences.</summary>
        public List<UserPreferences> Preferences { get; set; } = new List<UserPreferences>();

        /// <summary>Door sensitivity per reader.</summary>
        public Dictionary<int, short> Sensitivity { get; set; } = new Dictionary<int, short>();

        /// <summary>Default floor per building.</summary>
        public Dictionary<int, int> DefaultFloors { get; set; } = new Dictionary<int, int>();

        /// <summary>Profile image URL.</summary>
        public string ProfileImageUrl { get; set; }

        /// <summary>Whether the mobile number was verified by OTP.</summary>
        public bool MobileVerified { get; set; }

        /// <summary>Whether the cardholder's institution uses Bluetooth readers.</summary>
        public bool IsBleEnabledInst { get; set; } = true;

        /// <summary>Parking flags (not 0 for a parker).</summary>
        public int ParkerFlags { get; set; }

        /// <summary>Whether the cardholder parks with the parking partner.</summary>
        public bool IsSymPark { get; set; }

        /// <summary>Whether the daily questionnaire asks this cardholder.</summary>
        public bool QuestionnaireSubscribed { get; set; }

        /// <summary>Whether the cardholder is exempt from the questionnaire.</summary>
        public bool QuestionnaireExempt { get; set; }

        /// <summary>The questionnaire version last answered.</summary>
        public string QuestionnaireVersion { get; set; }

        /// <summary>Whether the last answer agreed.</summary>
        public bool QuestionnaireAgreed { get; set; }

        /// <summary>The one-time password last sent, the number it went to, expiry and tries.</summary>
        public string Otp { get; set; }

        /// <summary>Number the OTP was sent to.</summary>
        public string OtpMobile { get; set; }

        /// <summary>Dialling code of that number.</summary>
        public string OtpDialingCode { get; set; }

        /// <summary>When the OTP expires (UTC).</summary>
        public DateTime OtpExpires { get; set; }

        /// <summary>Wrong entries of the OTP.</summary>
        public int OtpTries { get; set; }

        /// <summary>Full name.</summary>
        [JsonIgnore]
        public string Name
        {
            get { return FirstName + " " + LastName; }
        }
    }

    /// <summary>
    /// A security token: whose, until when, and whether it came from a registration (a token from
    /// ValidateUser only opens the registration calls).
    /// </summary>
    public class Session
    {
        /// <summary>The cardholder.</summary>
        public int CardholderId { get; set; }

        /// <summary>Expiry (UTC).</summary>
        public DateTime Expires { get; set; }

        /// <summary>Issued by RegisterUser.</summary>
        public bool Registered { get; set; }
    }

    /// <summary>
    /// One entry of the event journal (door, presence, entry/exit, alert and log calls).
    /// </summary>
    public class JournalEvent
    {
        /// <summary>When (UTC).</summary>
        public DateTime Time { get; set; }

        /// <summary>Who.</summary>
        public int CardholderId { get; set; }

        /// <summary>The call that made it.</summary>
        public string Kind { get; set; }

        /// <summary>The reader, when known.</summary>
        public int? ReaderId { get; set; }

        /// <summary>The building, when known.</summary>
        public int? BuildingId { get; set; }

        /// <summary>Where it puts the cardholder: true inside (at the reader, when known), false
        /// outside (an exit), null nowhere (not a location event).</summary>
        public bool? Inside { get; set; }

        /// <summary>What was granted or reported.</summary>
        public string Detail { get; set; }
    }

    /// <summary>
    /// An emergency with its reports and the cardholders' safety answers.
    /// </summary>
    public class Emergency
    {
        /// <summary>Its id.</summary>
        public Guid EcGuid { get; set; }

        /// <summary>Enterprise.</summary>
        public int EnterpriseId { get; set; }

        /// <summary>Building.</summary>
        public int BuildingId { get; set; }

        /// <summary>Type.</summary>
        public EmergencyType Type { get; set; }

        /// <summary>Status.</summary>
        public EmergencyStatus Status { get; set; }

        /// <summary>A drill.</summary>
        public bool IsDrill { get; set; }

        /// <summary>Who raised it.</summary>
        public int InitiatedBy { get; set; }

        /// <summary>The commander who acted last.</summary>
        public int ApprovedBy { get; set; }

        /// <summary>Whether a commander must approve it.</summary>
        public bool IsIcApprovalRequired { get; set; }

        /// <summary>Text given with it.</summary>
        public string AdditionalInfo { get; set; }

        /// <summary>Message given when it was resolved.</summary>
        public string ResolvedMessage { get; set; }

        /// <summary>URL of its image.</summary>
        public string ImageUrl { get; set; }

        /// <summary>Live-update bits.</summary>
        public int EnableLiveUpdates { get; set; }

        /// <summary>Raised (UTC).</summary>
        public DateTime Created { get; set; }

        /// <summary>Last change (UTC).</summary>
        public DateTime LastUpdate { get; set; }

        /// <summary>Reports (chat messages).</summary>
        public List<Report> Reports { get; set; } = new List<Report>();

        /// <summary>Safety answers per cardholder.</summary>
        public Dictionary<int, SafetyAnswer> Safety { get; set; } = new Dictionary<int, SafetyAnswer>();
    }

    /// <summary>
    /// A report (message and/or image) on an emergency.
    /// </summary>
    public class Report
    {
        /// <summary>Its id.</summary>
        public string EmergencyReportId { get; set; }

        /// <summary>Who sent it.</summary>
        public int ReportedBy { get; set; }

        /// <summary>Text.</summary>
        public string TextMessage { get; set; }

        /// <summary>Image file name.</summary>
        public string ImageName { get; set; }

        /// <summary>Image URL.</summary>
        public string Url { get; set; }

        /// <summary>Approval status.</summary>
        public EmergencyReportStatus Status { get; set; }

        /// <summary>Last change (UTC).</summary>
        public DateTime LastUpdate { get; set; }
    }

    /// <summary>
    /// A cardholder's safety answer during an emergency.
    /// </summary>
    public class SafetyAnswer
    {
        /// <summary>Safe or needs help.</summary>
        public SafetyStatus Status { get; set; }

        /// <summary>When (UTC).</summary>
        public DateTime Time { get; set; }
    }

    /// <summary>
    /// A notification kept for MissingNotification: to everyone (To null) or to some cardholders.
    /// </summary>
    public class Notice
    {
        /// <summary>The notification.</summary>
        public NotificationDetail Detail { get; set; }

        /// <summary>Its recipients, or null for everyone.</summary>
        public List<int> To { get; set; }

        /// <summary>The push message sent with it (the "default" data the app reads), or null.</summary>
        public string Push { get; set; }
    }

    /// <summary>
    /// An uploaded file served under /files/.
    /// </summary>
    public class StoredFile
    {
        /// <summary>Its bytes.</summary>
        public byte[] Content { get; set; }

        /// <summary>Its media type.</summary>
        public string ContentType { get; set; }
    }

    /// <summary>
    /// The service's whole state. Callers lock <see cref="Sync"/> around each request.
    /// </summary>
    public class ServiceState
    {
        /// <summary>The site it was seeded from (cardholders change as calls come in).</summary>
        public Site Site { get; }

        /// <summary>Lock taken around each request.</summary>
        public object Sync { get; } = new object();

        /// <summary>Security tokens.</summary>
        public Dictionary<string, Session> Sessions { get; } = new Dictionary<string, Session>();

        /// <summary>Event journal.</summary>
        public List<JournalEvent> Events { get; } = new List<JournalEvent>();

        /// <summary>Emergencies, oldest first.</summary>
        public List<Emergency> Emergencies { get; } = new List<Emergency>();

        /// <summary>Lockdown state per building id.</summary>
        public Dictionary<int, LockdownOrRestore> Lockdowns { get; } = new Dictionary<int, LockdownOrRestore>();

        /// <summary>Notifications (the site's, then those the service sent).</summary>
        public List<Notice> Notifications { get; }

        /// <summary>Uploaded files by name.</summary>
        public Dictionary<string, StoredFile> Files { get; } = new Dictionary<string, StoredFile>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Seeds the state from a site.
        /// </summary>
        public ServiceState(Site site)
        {
            Site = site;
            Notifications = site.Enterprise.Notifications.Select(n => new Notice { Detail = n }).ToList();
        }

        /// <summary>
        /// Reads the site file.
        /// </summary>
        public static ServiceState Load(string siteFile)
        {
            return new ServiceState(JsonConvert.DeserializeObject<Site>(File.ReadAllText(siteFile)));
        }

        /// <summary>The cardholder with this e-mail, or null.</summary>
        public Cardholder FindByEmail(string email)
        {
            return Site.Cardholders.FirstOrDefault(x => string.Equals(x.EmailId, email?.Trim(), StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>The cardholder with this id, or null.</summary>
        public Cardholder FindCardholder(int id)
        {
            return Site.Cardholders.FirstOrDefault(x => x.CardholderId == id);
        }

        /// <summary>The reader with this id, or null.</summary>
        public SiteReader FindReader(int id)
        {
            return Site.Readers.FirstOrDefault(x => x.ReaderId == id);
        }

        /// <summary>The reader with this designator, or null.</summary>
        public SiteReader FindReader(string designator)
        {
            return Site.Readers.FirstOrDefault(x => string.Equals(x.ReaderDesignator, designator, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>The reader whose beacon has this Major and Minor, or null.</summary>
        public SiteReader FindReader(ushort major, ushort minor)
        {
            return Site.Readers.FirstOrDefault(x => x.vObjectID == (major << 16 | minor));
        }

        /// <summary>The building with this id, or null.</summary>
        public SiteBuilding FindBuilding(int id)
        {
            return Site.Buildings.FirstOrDefault(x => x.BuildingId == id);
        }

        /// <summary>The emergency with this id, or null.</summary>
        public Emergency FindEmergency(Guid ecGuid)
        {
            return Emergencies.FirstOrDefault(x => x.EcGuid == ecGuid);
        }

        /// <summary>The readers a cardholder may open.</summary>
        public List<SiteReader> ReadersOf(Cardholder user)
        {
            return Site.Readers.Where(x => user.ReaderIds.Contains(x.ReaderId)).ToList();
        }

        /// <summary>
        /// Issues a security token for the cardholder. A registration token replaces the
        /// cardholder's earlier tokens (the account moves to the new phone).
        /// </summary>
        public string NewToken(Cardholder user, bool registered)
        {
            if (registered)
            {
                foreach (var key in Sessions.Where(x => x.Value.CardholderId == user.CardholderId).Select(x => x.Key).ToList())
                {
                    Sessions.Remove(key);
                }
            }
            string token = Convert.ToHexString(RandomNumberGenerator.GetBytes(24));
            Sessions[token] = new Session { CardholderId = user.CardholderId, Expires = DateTime.UtcNow.AddMinutes(Site.TokenLifetimeMinutes), Registered = registered };
            return token;
        }

        /// <summary>
        /// A random code of the given number of digits.
        /// </summary>
        public static string NewCode(int digits)
        {
            return RandomNumberGenerator.GetInt32(0, (int)Math.Pow(10, digits)).ToString("D" + digits, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The reader's BLE key for a UTC date: the first 16 bytes of HMAC-SHA256 of the date
        /// (yyyy-MM-dd) under the reader's secret, as a GUID string in byte order.
        /// </summary>
        public static string BleKey(SiteReader reader, DateTime date)
        {
            byte[] mac = HMACSHA256.HashData(Convert.FromHexString(reader.BleKeySecret), Encoding.UTF8.GetBytes(date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)));
            string hex = Convert.ToHexString(mac, 0, 16).ToLowerInvariant();
            return $"{hex.Substring(0, 8)}-{hex.Substring(8, 4)}-{hex.Substring(12, 4)}-{hex.Substring(16, 4)}-{hex.Substring(20, 12)}";
        }

        /// <summary>
        /// The reader's keys from yesterday to six days ahead (UTC dates, written without a zone
        /// so that no reader of the reply shifts them).
        /// </summary>
        public static List<ValidKey> ValidKeys(SiteReader reader)
        {
            DateTime today = DateTime.SpecifyKind(DateTime.UtcNow.Date, DateTimeKind.Unspecified);
            return Enumerable.Range(-1, 8).Select(d => new ValidKey { BleKey = BleKey(reader, today.AddDays(d)), ValidDate = today.AddDays(d) }).ToList();
        }

        /// <summary>
        /// Adds an entry to the event journal.
        /// </summary>
        public void Journal(Cardholder user, string kind, SiteReader reader, string detail, bool? inside = null, int? buildingId = null)
        {
            Events.Add(new JournalEvent { Time = DateTime.UtcNow, CardholderId = user?.CardholderId ?? 0, Kind = kind, ReaderId = reader?.ReaderId, BuildingId = reader?.BuildingId ?? buildingId, Inside = inside, Detail = detail });
        }

        /// <summary>
        /// The zone a cardholder was last seen in (by the journal's location events), or null
        /// when the last one is an exit or names no reader.
        /// </summary>
        public SiteZone LastZone(int cardholderId)
        {
            var last = Events.LastOrDefault(x => x.CardholderId == cardholderId && x.Inside != null);
            if (last == null || last.Inside != true || last.ReaderId == null)
            {
                return null;
            }
            var reader = FindReader(last.ReaderId.Value);
            return FindBuilding(reader.BuildingId)?.Zones.FirstOrDefault(z => z.ZoneId == reader.ZoneId);
        }
    }
}
