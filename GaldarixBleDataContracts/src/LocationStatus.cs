/*
 * Data contract wrapping one hotspot detail; only attributed members get serialized.
 */
namespace Galdarix.Ble.DataContracts
{
    using System.Runtime.Serialization;
    [DataContractAttribute]
    public class LocationStatus
    {
        [DataMemberAttribute]
        public HotspotDetail HotspotDetail { get; set; }
    }
}
