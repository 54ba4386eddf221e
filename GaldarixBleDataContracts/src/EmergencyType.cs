using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    /// <summary>
    /// Others is 15, leaving 9 through 14 unused; numbers are fixed and must not be reassigned.
    /// </summary>
    [DataContract]
    public enum EmergencyType
    {
        [EnumMember]

        None = 0,

        [EnumMember]

        ActiveShooter = 1,

        [EnumMember]

        Fire = 2,

        [EnumMember]

        PowerOutage = 3,

        [EnumMember]

        Weather = 4,

        [EnumMember]

        SuspiciousActivity = 5,

        [EnumMember]

        SuspiciousPackage = 6,

        [EnumMember]

        FacilityIssue = 7,

        [EnumMember]

        Network_EmailOutage = 8,

        [EnumMember]

        Others = 15,

        /// <summary>
        /// No type is known yet; the server's answer tells it later.
        /// </summary>
        [EnumMember]

        unknown = None,

        /// <summary>
        /// Other names the screens give the server's types 1 to 8 and 15.
        /// </summary>
        [EnumMember]

        Shooter = ActiveShooter,

        [EnumMember]

        active = ActiveShooter,

        [EnumMember]

        ShootingOrStabbing = ActiveShooter,

        [EnumMember]

        FIRE = Fire,

        [EnumMember]

        fire = Fire,

        [EnumMember]

        FireAlert = Fire,

        [EnumMember]

        Power = PowerOutage,

        [EnumMember]

        power = PowerOutage,

        [EnumMember]

        POWER_OUTAGE = PowerOutage,

        [EnumMember]

        weather = Weather,

        [EnumMember]

        WEATHER_ALERT = Weather,

        [EnumMember]

        WeatherAlert = Weather,

        [EnumMember]

        Suspicious = SuspiciousActivity,

        [EnumMember]

        activity = SuspiciousActivity,

        [EnumMember]

        SUSPICIOUS_ACTIVITY = SuspiciousActivity,

        [EnumMember]

        suspect = SuspiciousPackage,

        [EnumMember]

        SUSPICIOUS_PACKAGE = SuspiciousPackage,

        [EnumMember]

        facility = FacilityIssue,

        [EnumMember]

        FACILITY_ISSUE = FacilityIssue,

        [EnumMember]

        DataCenter = FacilityIssue,

        [EnumMember]

        NetworkOutage = Network_EmailOutage,

        [EnumMember]

        EmailOutage = Network_EmailOutage,

        [EnumMember]

        NetworkEmailOutage = Network_EmailOutage,

        [EnumMember]

        Network = Network_EmailOutage,

        [EnumMember]

        network = Network_EmailOutage,

        [EnumMember]

        NETWORK_OUTAGE = Network_EmailOutage,

        [EnumMember]

        NetworkIssue = Network_EmailOutage,

        [EnumMember]

        OtherEmergency = Others,

        [EnumMember]

        Other = Others,

        [EnumMember]

        Misc = Others,

        [EnumMember]

        REPORT_AUTHORITIES = Others,

        [EnumMember]

        GeneralEmergency = Others,

        [EnumMember]

        emergency = Others,

        /// <summary>
        /// An emergency alert that is not one of the types above, shown as "Emergency" or "Alert".
        /// </summary>
        [EnumMember]

        Emergency = 16,

        [EnumMember]

        EmergencyAlert = Emergency,

        [EnumMember]

        EmergencyWithoutCall = Emergency,

        /// <summary>
        /// An emergency reported through the chat bot.
        /// </summary>
        [EnumMember]

        Bot = 17,

        /// <summary>
        /// A test alert.
        /// </summary>
        [EnumMember]

        Test = 18,

        [EnumMember]

        TestAlert = Test,

        /// <summary>
        /// A building lockdown.
        /// </summary>
        [EnumMember]

        LockDown = 19,

        [EnumMember]

        Lockdown = LockDown,

        /// <summary>
        /// Types whose approval screen shows the initiator's notes only.
        /// </summary>
        [EnumMember]

        Relocated = 20,

        [EnumMember]

        DrillImminentDanger = 21,

        /// <summary>
        /// Chat-bot message types, each with its own icon.
        /// </summary>
        [EnumMember]

        ExplosionImminent = 22,

        [EnumMember]

        DuressPanic = 23,

        [EnumMember]

        MedicalEmergency = 24,

        [EnumMember]

        PoliceUnitRequest = 25,

        [EnumMember]

        Evacuation = 26,

        [EnumMember]

        Email = 27,

        /// <summary>
        /// An alert whose screen keeps the layout's own icon and titles.
        /// </summary>
        [EnumMember]

        CustomAlert = 28,

        /// <summary>
        /// The all-clear that ends an emergency.
        /// </summary>
        [EnumMember]

        AllClear = 29

    }
}
