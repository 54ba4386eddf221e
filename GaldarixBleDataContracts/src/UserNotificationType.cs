/*
 * Plain enum with SilentReaderListUpdate as 0 and NonSilentNotification as 1.
 */
namespace Galdarix.Ble.DataContracts
{
    public enum UserNotificationType
    {
        SilentReaderListUpdate,

        NonSilentNotification
    }
}
