/*
 * Contracts for a zone lookup response made of zone, building and floor lists. BuildingZones nests
 * its floors as ZoneFloorDetails entries, while ZonesDetail holds a single floor inline, and
 * GetZoneDetailsResponse reuses BuildingsDetail and FloorsDetail.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    [DataContractAttribute]
    public class GetBuildingZonesResponse
    {
        /// <summary>
        /// All three lists are null unless assigned.
        /// </summary>
        [DataMemberAttribute]
        public List<BuildingZones> BuildingZonesList { get; set; }

        [DataMemberAttribute]
        public List<BuildingsDetail> BuildingDetailsList { get; set; }

        [DataMemberAttribute]
        public List<FloorsDetail> FloorDetailsList { get; set; }
    }

    [DataContractAttribute]
    public class BuildingsDetail
    {
        [DataMemberAttribute]
        public int BuildingId { get; set; }

        [DataMemberAttribute]
        public string BuildingNumber { get; set; }

        [DataMemberAttribute]
        public string BuildingAddress { get; set; }
    }

    [DataContractAttribute]
    public class FloorsDetail
    {
        /// <summary>
        /// BuildingId here has the same name as BuildingsDetail.BuildingId, so floors can be
        /// grouped under buildings in the same response by matching it.
        /// </summary>
        [DataMemberAttribute]
        public int BuildingId { get; set; }

        [DataMemberAttribute]
        public int FloorID { get; set; }

        [DataMemberAttribute]
        public string FloorDesc { get; set; }

        /// <summary>
        /// The lowercase name becomes the serialized element name as it stands, since no DataMember
        /// Name is given, so renaming the property changes the wire format.
        /// </summary>
        [DataMemberAttribute]
        public int floorNumber { get; set; }
    }

    [DataContractAttribute]
    public class ZonesDetail
    {
        [DataMemberAttribute]
        public int NCZoneID { get; set; }

        [DataMemberAttribute]
        public string NCZoneName { get; set; }

        /// <summary>
        /// The capital-ID spelling differs from BuildingsDetail.BuildingId, and element names are
        /// case-sensitive, so the two members do not map onto each other by name.
        /// </summary>
        [DataMemberAttribute]
        public int BuildingID { get; set; }

        [DataMemberAttribute]
        public string ZoneBuildingDescription { get; set; }

        [DataMemberAttribute]
        public int FloorID { get; set; }

        [DataMemberAttribute]
        public string ZoneFloorDescription { get; set; }
    }

    [DataContractAttribute]
    public class ZoneFloorDetails
    {
        [DataMemberAttribute]
        public int FloorID { get; set; }

        [DataMemberAttribute]
        public string ZoneFloorDescription { get; set; }
    }

    [DataContractAttribute]
    public class BuildingZones
    {
        [DataMemberAttribute]
        public int NCZoneID { get; set; }

        [DataMemberAttribute]
        public string NCZoneName { get; set; }

        [DataMemberAttribute]
        public int BuildingID { get; set; }

        [DataMemberAttribute]
        public string ZoneBuildingDescription { get; set; }

        /// <summary>
        /// Each zone lists its floors here, and ZoneFloorDetails keeps only a floor ID and
        /// description.
        /// </summary>
        [DataMemberAttribute]
        public List<ZoneFloorDetails> Floors { get; set; }
    }
}
