/*
 * Serializable record placing a building on the map by decimal latitude and longitude, along with
 * its number, address, emergency number and an integer radius.
 */
using System;

namespace quabeRa.Helper
{
    [Serializable]
    public class BuildingLocations
    {
        public int BuildingId { get; set; }
        public decimal Latitude { get; set; }
        public decimal Longitude { get; set; }
        public string BuildingNumber { get; set; }
        public int AndroidRadius { get; set; }
        public string EmergencyNo { get; set; }
        public string BuildingAddress { get; set; }
    }
}
