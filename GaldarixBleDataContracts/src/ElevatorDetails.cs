/*
 * Data contract pairing a building, by ID and number, with a single FloorDetails entry rather than
 * a list.
 */
namespace Galdarix.Ble.DataContracts
{
    using System.Runtime.Serialization;
    [DataContractAttribute]
    public class ElevatorDetails
    {
        [DataMemberAttribute]
        public int BuildingId { get; set; }
        [DataMemberAttribute]
        public string BuildingNumber { get; set; }
        [DataMemberAttribute]
        public FloorDetails FloorDetails { get; set; }
    }
}
