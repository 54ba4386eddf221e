/*
 * Color states with None as the default zero value, followed by Green, Yellow and Red.
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts {
    [DataContract]
    public enum ColorType {
        [EnumMember]
        None,

        [EnumMember]
        Green,

        [EnumMember]
        Yellow,

        [EnumMember]
        Red
    }
}
