/*
 * Holds reader configuration bits that can be combined; BLE and Wave both disabled gives 0x06.
 */
namespace alraVo.Common
{
    public static class ReaderConfigType
    {
        public const int BLEDisabled = 0x02;
        public const int WaveDisabled = 0x04;
    }
}
