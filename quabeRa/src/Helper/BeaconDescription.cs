/*
 * Plain serializable record describing what a beacon stands for. It holds the beacon's hotspot,
 * building and floor identifiers, their labels, an integer type code and an elevator call time.
 */
using System;

namespace quabeRa.Helper
{
    [Serializable]
    public class BeaconDescription
    {
        public string Description { get; set; }
        public string HotSpotId { get; set; }
        public int VObjectID { get; set; }
        public string BuildingNumber { get; set; }
        public string FloorDescription { get; set; }
        public string FloorNumber { get; set; }
        public string InstID { get; set; }
        public int FloorId { get; set; }
        public string FloorLabel { get; set; }
        public int BuildingId { get; set; }
        public int BeaconType { get; set; }
        public DateTime ElevatorCalledAt { get; set; }
    }
}
