using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    /// <summary>
    /// Values step by two, matching Approved and Rejected in EmergencyStatus.
    /// </summary>
    [DataContract]
    public enum EmergencyReportStatus
    {
        [EnumMember]

        UnApproved = 0,

        [EnumMember]

        Approved = 2,

        [EnumMember]

        Rejected = 4

    }
}
