/*
 * Numbers the RSSI states from 0 to 10, from presence and fast scan through the action kinds to
 * the app-tap reader kinds.
 */
namespace alraVo.Common
{
    public enum RSSIState
    {
        Presence = 0,
        FastScan = 1,
        Action = 2,
        SureShotAction = 3,
        AlertAction = 4,
        GarageAction = 5,
        WiredBeacon = 6,
        VKK = 7,
        AppTapReader = 8,
        AppTapReaderWithPIN = 9,
        AppTapBiometricReader = 10,
    }
}
