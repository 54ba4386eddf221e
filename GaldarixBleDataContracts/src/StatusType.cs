using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts {
    /// <summary>
    /// Wire values are status colours, not the member names; for example Active is sent as "Red".
    /// </summary>
    [DataContract]
    public enum StatusType {

        /// <summary>
        /// The active
        /// </summary>
        [EnumMember(Value = "Red")]
        Active,

        /// <summary>
        /// The fault
        /// </summary>
        [EnumMember(Value = "Yellow")]
        Fault,

        /// <summary>
        /// The restore
        /// </summary>
        [EnumMember(Value = "Green")]
        Restore,

        /// <summary>
        /// The na
        /// </summary>
        [EnumMember(Value = "Grey")]
        NA,

        /// <summary>
        /// The propped
        /// </summary>
        [EnumMember(Value = "Flashing")]
        Propped
    }
}
