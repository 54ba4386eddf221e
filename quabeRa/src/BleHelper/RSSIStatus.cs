/*
 * Names five RSSI status levels, numbered None 0 through SureShot 4.
 */
namespace quabeRa.BleHelper
{
    public enum RSSIStatus
    {
        None = 0,
        Presence = 1,
        FastScan = 2,
        Action = 3,
        SureShot = 4
    }
}
