/*
 * Data-contract enum for an add or delete operation, where Delete is only another name for Del.
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    [DataContract]
    public enum OperationType
    {
        /// <summary>
        /// None is 0 and the default, so an unset operation reads as None.
        /// </summary>
        [EnumMember]
        None,

        [EnumMember]
        Add,

        [EnumMember]
        Del,

        /// <summary>
        /// Another name for Del.
        /// </summary>
        [EnumMember]
        Delete = Del
    }
}
