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
        /// <summary>
        /// The presence app's name for Obvemex.
        /// </summary>
        ObvemexPresence = Obvemex,
        /// <summary>
        /// The names the sign-in screens give the two enterprises; Irvine is the domain of the
        /// second one.
        /// </summary>
        GALDARIX = Galdarix,
        OBVEMEX = Obvemex,
        Irvine = Obvemex,
        Rentlink = 4, //0x0004
    }
}
