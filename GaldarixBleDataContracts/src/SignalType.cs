/*
 * Signal direction, Input or Output, each sent under its own name as wire text; Input is zero.
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts {
    [DataContract]
    public enum SignalType {
        [EnumMember(Value = "Input")]
        Input,

        [EnumMember(Value = "Output")]
        Output
    }
}
