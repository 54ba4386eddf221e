/*
 * Holds the same choices as SecondaryConfig but without None, so Elevator is zero here; the
 * Checkin member travels as "CheckIn" with a capital I.
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts {
    [DataContract]
    public enum SecondaryConfigType {

        [EnumMember(Value = "Elevator")]
        Elevator,

        [EnumMember(Value = "Turnstile")]
        Turnstile,

        [EnumMember(Value = "Garage")]
        Garage,

        [EnumMember(Value = "Panic")]
        Panic,

        [EnumMember(Value = "CheckIn")]
        Checkin
    }
}
