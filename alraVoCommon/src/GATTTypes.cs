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
        ManufactureSpecificData = 0x80,

        /// <summary>
        /// Other names of the tags above. The TLV readers (TLVDataHelper.GetValue and the app's
        /// TLVHelper.GetValue) copy a value only for the names on their lists, so each tag a
        /// reader sends is given one of those names here.
        /// </summary>
        PublicKeyEccPrime256V1 = PublicKey,
        NonceCredential = Nonce,
        MyRed_Nonce = Nonce,
        SignatureOfSessionData = DigitalSignature,
        NonceSignature = DigitalSignature,
        SIGNATURE = DigitalSignature,
        AccessResponseMessage = Response,
        REQUEST_PARAMS = Response,
        DEC = Response,
        SourceGUIDDetails = SourceGUID,
        Reader_Public_Key_ID = SourceGUID,
        CredentialPublicKeyEccPrime256V1 = EphemeralPublicKey,
        MyRed_EncryptedCredential = EncryptedDataFollows,

        /// <summary>
        /// Tags of their own that no reader of this app sends.
        /// </summary>
        MATCH_KEY = 0x0A,
        PasskeyData = 0x0B,
        AppIdentifierTypeData = 0x0C,
        ENTRY_LOCKOUT = 0x0D,
        UTF8S_USER_NAME = 0x0E,
        IsNotified = 0x0F,
        HEXA = 0x10,
        BASE64 = 0x11
    }
}
