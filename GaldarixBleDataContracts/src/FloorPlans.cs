/*
 * Data contract for a floor plan's configuration: test tracking as strings, primary and secondary
 * config objects, an output config int and two door times.
 */
namespace Galdarix.Ble.DataContracts
{
    using System.Runtime.Serialization;

    [DataContractAttribute]
    public class FloorPlans
    {
        [DataMemberAttribute]
        public string Name { get; set; }

        [DataMemberAttribute]
        public string Description { get; set; }

        /// <summary>
        /// String here, unlike the DateTime in Base, so no date parsing happens during
        /// deserialization.
        /// </summary>
        [DataMemberAttribute]
        public string LastTestedDate { get; set; }

        [DataMemberAttribute]
        public string TestedBy { get; set; }

        [DataMemberAttribute]
        public PrimayConfig PrimayConfig { get; set; }

        [DataMemberAttribute]
        public SecondaryConfig SecondaryConfig { get; set; }

        [DataMemberAttribute]
        public int OutputConfig { get; set; }

        /// <summary>
        /// Unsigned, so door times cannot be negative; this contract states no units.
        /// </summary>
        [DataMemberAttribute]
        public uint DoorTime { get; set; }

        [DataMemberAttribute]
        public uint AdaDoorTime { get; set; }
    }
}
