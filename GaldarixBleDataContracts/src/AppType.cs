/*
 * Serializable enum naming the app kind, with None as the zero default.
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    [DataContract]
    public enum AppType
    {
        [EnumMember]
        None,

        [EnumMember]
        GaldarixPresence,

        [EnumMember]
        MyGaldarixNative
    }
}
