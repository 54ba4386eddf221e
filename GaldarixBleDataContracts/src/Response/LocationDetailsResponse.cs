/*
 * Wraps one HotspotDetail, the type also used by the other location responses.
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts.Response {
    [DataContract]
    public class LocationDetailsResponse
    {
        [DataMember]
        public HotspotDetail HotspotDetail { get; set; }
    }
}
