namespace alraVo.Common
{
    /// <summary>
    /// Commands sent to a quad reader after MSTypes.OdysseyCommand.
    /// </summary>
    public enum QuadManufactureSpecificDataActionTypes : byte
    {
        OverlayReader = 0x01
    }
}
