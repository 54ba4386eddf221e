/*
 * Requests occupancy for several zones at once, given as a list of integer IDs.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts.Request
{
    [DataContract]
    public class ZonesOccupancyRequest
    {
        [DataMember]
        public List<int> ZoneIds { get; set; }
    }
}
