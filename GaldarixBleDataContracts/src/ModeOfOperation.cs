/*
 * Data-contract enum of operation modes: None is 0 and the default, and HandsFree 1, LowPowerMode
 * 2 and ForeGroundMode 4 are distinct bits.
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    [DataContract]
    public enum ModeOfOperation
    {
        [EnumMember]
        None = 0,

        [EnumMember]
        HandsFree = 1,

        [EnumMember]
        LowPowerMode = 2,

        [EnumMember]
        ForeGroundMode = 4
    }
}
