/*
 * Requests lockdown status for the buildings whose IDs are given in an array.
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts.Request
{
    [DataContract]
    public class GetBuildingLockdownStatusRequest
    {
        [DataMember]
        public int[] BuildingIds { get; set; }

    }
}
