/*
 * Data-contract enum with explicit values: AddUser 0 and RemoveUser 1.
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    [DataContract]
    public enum UserOperation
    {
        [EnumMember]
        AddUser=0,

        [EnumMember]
        RemoveUser=1
    }
}
