using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    /// <summary>
    /// Values are powers of two, so they can be tested as bits, though the enum has no Flags
    /// attribute.
    /// </summary>
    [DataContract]
    public enum EmergencyStatus
    {
        [EnumMember]
        Initiated = 0,

        [EnumMember]

        Approved = 2,

        [EnumMember]

        Rejected = 4,

        [EnumMember]

        Processed = 8,

        [EnumMember]

        Restored = 16
    }
}
