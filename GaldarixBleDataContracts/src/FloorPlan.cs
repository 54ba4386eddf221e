/*
 * Data contract naming a floor plan by its integer ID.
 */
namespace Galdarix.Ble.DataContracts
{
    using System.Runtime.Serialization;
    [DataContractAttribute]
    public class FloorPlan
    {
        [DataMemberAttribute]
        public int Floorplanid { get; set; }

        [DataMemberAttribute]
        public string Name { get; set; }
    }
}
