/*
 * Data contract linking a floor to its building and naming another floor ID as that floor's
 * default down floor.
 */
namespace Galdarix.Ble.DataContracts
{
    using System.Runtime.Serialization;

    [DataContractAttribute]
    public class BuildingFloor
    {
        [DataMemberAttribute]
        public int FloorId { get; set; }

        [DataMemberAttribute]
        public int BuildingId { get; set; }

        [DataMemberAttribute]
        public int DefaultDownFloorId { get; set; }
    }
}
