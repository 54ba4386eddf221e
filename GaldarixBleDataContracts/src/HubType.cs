/*
 * Hub role, Master = 1 or Secondary = 2; a zero value matches no member.
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts {
    [DataContract]
    public enum HubType {
        [EnumMember]
        Master = 1,
        [EnumMember]
        Secondary = 2,
    }
}
