namespace alraVo.Common
{
    /// <summary>
    /// Tag bytes for reader GATT data; values must match the reader protocol, so never renumber
    /// them.
    /// </summary>
    public enum GATTTypes
    {
        PublicKey = 0x01,
        Nonce = 0x02,
        DigitalSignature = 0x03,
        Response = 0x04,
        SourceGUID = 0x05,
        ObfuscatedPublicKey = 0x06,
        EphemeralPublicKey = 0x07,
        ECDHESignature = 0x08,
        ECDHEError = 0x09,
        EncryptedDataFollows = 0x40,
        ManufactureSpecificData = 0x80
    }
}
