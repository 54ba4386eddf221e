/*
 * Output settings whose Description attribute holds a display text; Twelve and TwentyFour use
 * their voltage as the numeric value, while None is 0 and Relay is 1.
 */
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts {
    [DataContract]
    public enum OutputConfig {
        [EnumMember]
        [Description("0")]
        None,

        [EnumMember]
        [Description("Relay")]
        Relay,

        [EnumMember]
        [Description("12")]
        Twelve = 12,

        [EnumMember]
        [Description("24")]
        TwentyFour = 24
    }
}
