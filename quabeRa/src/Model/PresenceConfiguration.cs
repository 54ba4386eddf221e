/*
 * Data holders for spaces, zones, buildings, floors and occupancy. GlimpseZoneDetails bundles
 * three flat lists of zones, buildings and floors, which are related only through shared id
 * properties such as BuildingId/BuildingID and FloorID. Nothing here checks those links, and every
 * list is null until assigned.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace quabeRa.Model
{
    [Serializable]
    public class GlimpseDetails
    {
        [DataMember]
        public string SpaceName { get; set; }
        [DataMember]
        public string SpaceDetails { get; set; }
        [DataMember]
        public int Occupancy { get; set; }
        [DataMember]
        public bool Isfav { get; set; }
        [DataMember]
        public int ZoneId { get; set; }
        public List<ZoneFloorDetails> Floors { get; set; }
        public int BuildingID { get; set; }
    }
    [Serializable]
    public class GlimpseZoneDetails
    {
        [DataMember]
        public List<ZonesDetail> ZoneDetailsList { get; set; }
        [DataMember]
        public List<BuildingsDetail> BuildingDetailsList { get; set; }
        [DataMember]
        public List<FloorsDetail> FloorDetailsList { get; set; }
    }
    [Serializable]
    public class ZonesDetail
    {
        [DataMember]
        public int NCZoneID { get; set; }
        [DataMember]
        public string NCZoneName { get; set; }
        [DataMember]
        public int BuildingID { get; set; }
        [DataMember]
        public string ZoneBuildingDescription { get; set; }
        [DataMember]
        public List<ZoneFloorDetails> Floors { get; set; }

    }
    [Serializable]
    public class ZoneFloorDetails
    {
        [DataMember]
        public int FloorID { get; set; }
        [DataMember]
        public string ZoneFloorDescription { get; set; }
    }
    [Serializable]
    public class BuildingsDetail
    {
        [DataMember]
        public int BuildingId { get; set; }
        [DataMember]
        public string BuildingNumber { get; set; }
        [DataMember]
        public string BuildingAddress { get; set; }

    }
    [Serializable]
    public class FloorsDetail
    {
        [DataMember]
        public int BuildingId { get; set; }
        [DataMember]
        public int FloorID { get; set; }
        [DataMember]
        public string FloorDesc { get; set; }
        /// <summary>
        /// floorNumber is a separate integer from FloorID, and neither is derived from the other
        /// here.
        /// </summary>
        [DataMember]
        public int floorNumber { get; set; }

    }
    [Serializable]
    public class ZonesOccupancy
    {
        [DataMember]
        public int ZoneId { get; set; }
        [DataMember]
        public int OccupancyCount { get; set; }
    }
}
