/*
 * Response returning one Location under the name HotspotDetail.
 */
using System.Runtime.Serialization;

namespace AldaTra.Entities.Response
{    [DataContract]
    public class HardwareStatusResponse
    {
        [DataMember]
        public Location HotspotDetail { get; set; }
    }
}
