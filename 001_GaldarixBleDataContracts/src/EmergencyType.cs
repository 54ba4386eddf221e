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

        Others = 15

    }
}
