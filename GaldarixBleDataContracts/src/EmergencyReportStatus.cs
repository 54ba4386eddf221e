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

        Rejected = 4,

        /// <summary>
        /// A report that waits for the IC; a local message with no status yet.
        /// </summary>
        [EnumMember]

        Created = UnApproved,

        [EnumMember]

        None = UnApproved,

        /// <summary>
        /// The default message the live-update screen shows to everyone.
        /// </summary>
        [EnumMember]

        Sent = Approved,

        [EnumMember]

        Active = Approved,

        /// <summary>
        /// A message that asks the user for their safety status.
        /// </summary>
        [EnumMember]

        PostStatus = 6

    }
}
