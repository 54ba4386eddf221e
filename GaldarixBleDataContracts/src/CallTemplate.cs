/*
 * Data-contract enum choosing V6, DB or Both; their values run 0, 1 and 2 in declaration order.
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    [DataContract]
    public enum CallTemplate
    {
        [EnumMember]
        V6,

        [EnumMember]
        DB,

        [EnumMember]
        Both
    }
}
