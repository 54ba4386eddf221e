/*
 * Data-contract enum with Restore as 0, Lockdown as 1, and None as -1.
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    [DataContract]
    public enum LockdownOrRestore
    {
        /// <summary>
        /// default(LockdownOrRestore) is Restore, not None, because None is -1.
        /// </summary>
        [EnumMember]
        None = -1,

        [EnumMember]
        Restore = 0,

        [EnumMember]
        Lockdown = 1
    }
}
