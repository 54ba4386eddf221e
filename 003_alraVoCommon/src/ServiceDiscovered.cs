namespace alraVo.Common
{
    /// <summary>
    /// Which reader service was found, which decides the protocol to use.
    /// </summary>
    public enum ServiceDiscovered
    {
        Legacy = 0,
        PKOC = 1,
        ECDHE = 2
    }
}
