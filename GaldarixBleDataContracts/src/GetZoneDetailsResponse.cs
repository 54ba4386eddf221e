/*
 * Response contract returning flat zone rows, each ZonesDetail carrying one floor, alongside the
 * building and floor lists also used by GetBuildingZonesResponse.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    [DataContractAttribute]
    public class GetZoneDetailsResponse
    {
        [DataMemberAttribute]
        public List<ZonesDetail> ZoneDetailsList { get; set; }

        [DataMemberAttribute]
        public List<BuildingsDetail> BuildingDetailsList { get; set; }

        [DataMemberAttribute]
        public List<FloorsDetail> FloorDetailsList { get; set; }
    }
}
