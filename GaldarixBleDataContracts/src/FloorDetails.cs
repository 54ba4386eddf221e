/*
 * Data contract for one floor: its ID, code, button label, numeric floor number and an elevator
 * type held as a plain int.
 */
namespace Galdarix.Ble.DataContracts
{
    using System.Runtime.Serialization;
    [DataContractAttribute]
    public class FloorDetails
    {
        [DataMemberAttribute]
        public int FloorId { get; set; }
        [DataMemberAttribute]
        public string FloorCode { get; set; }
        [DataMemberAttribute]
        public string ButtonLabel { get; set; }
        /// <summary>
        /// FloorNumber is numeric, separate from the string FloorCode and ButtonLabel.
        /// </summary>
        [DataMemberAttribute]
        public int FloorNumber { get; set; }
        [DataMemberAttribute]
        public int ElevatorType { get; set; }
    }
}
