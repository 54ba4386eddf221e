/*
 * Returns hardware status as one HotspotDetail, the same type that LocationDetailsResponse
 * carries.
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts.Response {
   [DataContract]
    public class GetHardwareStatusResponse
    {
        [DataMember]
        public HotspotDetail HotspotDetail { get; set; }
    }
}
