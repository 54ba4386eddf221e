/*
 * Makes a single LockdownOrRestore value the whole building lock status reply.
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    [DataContract]
    public class BuildingLockStatusResponse
    {
        [DataMember]
        public LockdownOrRestore LockdownOrRestore { get; set; }
    }
}
