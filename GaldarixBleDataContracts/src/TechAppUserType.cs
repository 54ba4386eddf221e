/*
 * Data-contract enum of technician app roles: None 0 as the default, Technician 1 and PowerUser 2.
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    [DataContract]
    public enum TechAppUserType
    {
        [EnumMember]
        None = 0,

        [EnumMember]
        Technician = 1,

        [EnumMember]
        PowerUser = 2
    }
}
