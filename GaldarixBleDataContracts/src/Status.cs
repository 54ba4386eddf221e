/*
 * Data-contract enum where Authorized is 0 and the default, and NotAuthorized is 1.
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    [DataContract]
    public enum Status
    {
        [EnumMember]
        Authorized,

        [EnumMember]
        NotAuthorized
    }
}
