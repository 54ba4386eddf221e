/*
 * Response listing ZonesOccupancy entries, each pairing a zone ID with its occupancy count.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    [DataContractAttribute]
    public class ZonesOccupancyResponse
    {
        /// <summary>
        /// Null unless set, rather than an empty list.
        /// </summary>
        [DataMemberAttribute]
        public List<ZonesOccupancy> ZonesOccupancyList { get; set; }
    }

    [DataContractAttribute]
    public class ZonesOccupancy
    {
        [DataMemberAttribute]
        public int ZoneId { get; set; }

        [DataMemberAttribute]
        public int OccupancyCount { get; set; }
    }
}
