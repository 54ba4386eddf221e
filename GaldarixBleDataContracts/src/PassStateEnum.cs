/*
 * Pass actions suspend, unlink and resume, with lowercase EnumMember wire values; the enum itself
 * carries no DataContract attribute.
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts {
    public enum PassStateEnum {
        [EnumMember(Value = "suspend")]suspend,
        [EnumMember(Value = "unlink")]unlink,
        [EnumMember(Value = "resume")]resume,
    }
}
