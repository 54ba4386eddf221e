/*
 * Lists several locations, each one a HotspotDetail, under the name Hotspots.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts.Response
{
    [DataContract]
    public class LocationsResponse
    {
        [DataMember]
        public List<HotspotDetail> Hotspots { get; set; }
    }
}
