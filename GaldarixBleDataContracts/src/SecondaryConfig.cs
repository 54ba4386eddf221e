/*
 * Secondary configuration codes with None as zero, so Elevator is 1 up to Checkin at 5; the names
 * serialize as they stand.
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts {
    [DataContract]
    public enum SecondaryConfig {
        [EnumMember]
        None,

        [EnumMember]
        Elevator,

        [EnumMember]
        Turnstile,

        [EnumMember]
        Garage,

        [EnumMember]
        Panic,

        [EnumMember]
        Checkin
    }
}
