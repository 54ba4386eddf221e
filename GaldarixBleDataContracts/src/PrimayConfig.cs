/*
 * Primary configuration codes that start at None = 0, so StrikeSecure is 1 up to Reader at 5; I_O
 * keeps its underscore as its serialized name.
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts {
    [DataContract]
    public enum PrimayConfig {
        [EnumMember]
        None = 0,

        [EnumMember]
        StrikeSecure,

        [EnumMember]
        StrikeSafe,

        [EnumMember]
        MagSafe,

        [EnumMember]
        I_O,

        [EnumMember]
        Reader
    }
}
