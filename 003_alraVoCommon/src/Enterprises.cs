namespace alraVo.Common
{
    /// <summary>
    /// Values are explicit so stored or transmitted numbers keep their meaning if members are
    /// reordered.
    /// </summary>
    public enum Enterprises
    {
        None = 0, //0x0000
        Galdarix = 1, //0x0001
        Obvemex = 2, //0x0002
    }
}
