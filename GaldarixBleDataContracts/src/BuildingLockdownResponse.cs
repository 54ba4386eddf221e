/*
 * Carries one IsPinMatched flag, which reads as false when it is absent from the payload.
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    [DataContract]
    public  class BuildingLockdownResponse
    {
        [DataMember]
        public bool IsPinMatched { get; set; }
    }
}
