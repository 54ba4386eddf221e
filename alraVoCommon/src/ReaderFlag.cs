/*
 * Holds reader flag codes 0 to 6: presence, door open, three alert kinds, intent and floor code.
 */
namespace alraVo.Common
{
    public enum ReaderFlag
    {
        Presence = 0x00,
        DoorOpen = 0x01,
        AlertDelayed = 0x02,
        AlertUrgent = 0x03,
        AlertCancel = 0x04,
        Intent = 0x05,
        FloorCode = 0x06
    }
}
