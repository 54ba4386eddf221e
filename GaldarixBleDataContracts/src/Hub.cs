/*
 * Hotspot detail extended with a hub type, with the base-class members serialized first.
 */
namespace Galdarix.Ble.DataContracts
{
    using System.Runtime.Serialization;
    [DataContractAttribute]
    public class Hub : HotspotDetail
    {
        [DataMemberAttribute]
        public HubType HubType { get; set; }
    }
}
