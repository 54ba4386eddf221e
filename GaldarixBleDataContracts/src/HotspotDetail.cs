/*
 * Base data contract for a hotspot device, extended by Hub and Module. Id is an int and
 * LastTestedDate is a string, unlike the string Id and DateTime in Base.
 */
namespace Galdarix.Ble.DataContracts
{
    using System.Runtime.Serialization;

    [DataContractAttribute]
    public class HotspotDetail
    {
        [DataMemberAttribute]
        public int Id { get; set; }

        [DataMemberAttribute]
        public string Name { get; set; }

        [DataMemberAttribute]
        public string Description { get; set; }

        [DataMemberAttribute]
        public string LastTestedDate { get; set; }

        [DataMemberAttribute]
        public string TestedBy { get; set; }

        [DataMemberAttribute]
        public string QRCode { get; set; }
    }
}
