/*
 * Hotspot detail for a door module, adding unsigned door times and typed primary and output
 * configuration values.
 */
namespace Galdarix.Ble.DataContracts
{
    using System.Runtime.Serialization;
    [DataContractAttribute]
    public class Module : HotspotDetail
    {
        [DataMemberAttribute]
        public uint DoorTime { get; set; }

        [DataMemberAttribute]
        public uint AdaDoorTime { get; set; }

        [DataMemberAttribute]
        public PrimaryConfigType PrimaryConfig { get; set; }

        /// <summary>
        /// Typed here, whereas FloorPlans holds OutputConfig as a plain int.
        /// </summary>
        [DataMemberAttribute]
        public OutputConfigType OutputConfig { get; set; }
    }
}
