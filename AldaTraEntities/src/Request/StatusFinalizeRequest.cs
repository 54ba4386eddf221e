/*
 * Request holding a list of hotspot ids under the singular name HotspotId.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
namespace AldaTra.Entities.Request {
    [DataContract]
    public class StatusFinalizeRequest {
        [DataMember]
        public List<int> HotspotId{ get; set; }
    }
}
