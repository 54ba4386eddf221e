/*
 * Voltage levels whose wire text includes the unit, e.g. TwentyFour travels as "24 V".
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    [DataContract]
    public enum VoltType
    {
        [EnumMember(Value = "0 V")]
        Zero,

        [EnumMember(Value = "12 V")]
        Twelve,

        [EnumMember(Value = "24 V")]
        TwentyFour
    }
}
