/*
 * Sets a default floor for a building, with both given by integer ID.
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts.Request
{
    [DataContract]
    public class SetDefaultFloorRequest
    {
        [DataMember]
        public int BuildingId { get; set; }

        [DataMember]
        public int FloorId { get; set; }
    }
}
