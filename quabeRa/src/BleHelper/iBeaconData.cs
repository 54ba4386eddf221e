/*
 * Holds the result of BeaconUtils.ParseBeaconData: a beacon flag, proximity UUID, major and minor.
 */
namespace quabeRa.BleHelper
{
    public class iBeaconData
    {
        public bool IsBeacon { get; set; }
        public int Major { get; set; }
        public int Minor { get; set; }
        public string ProximityUUID { get; set; }
    }
}
