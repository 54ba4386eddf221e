/*
 * Elevator call direction; Up is 1 and Down is 2, so a default zero value matches neither.
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
   [DataContract]
    public enum CallElavatorDirection
    {
        [EnumMember]
        Up = 1,
        [EnumMember]
        Down = 2
    }
}
