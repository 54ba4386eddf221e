namespace alraVo.Common
{
    /// <summary>
    /// Which reader service was found, which decides the protocol to use.
    /// </summary>
    public enum ServiceDiscovered
    {
        Legacy = 0,
        PKOC = 1,
        ECDHE = 2,

        /// <summary>
        /// The callback factory's names for Legacy and ECDHE.
        /// </summary>
        LEGACY = Legacy,
        PKOCECDH = ECDHE
    }
}
