namespace alraVo.Common
{
    /// <summary>
    /// Type bytes for reader manufacturer-specific data; must match what the reader sends.
    /// </summary>
    public enum MSTypes
    {
        Action = 0x01,
        WIRE = 0x02,
        TxPower = 0x04,
        ReaderAttribute = 0x05,
        ReaderFlag = 0x06,
        AdvertisementUUID = 0x07,
        ServiceUUID = 0x08,
        WiegandCredentialTamper = 0x09,
        WiegandCredentialOpenDoor = 0x0A,
        WAVEDistance = 0x0B,
        ObfuscationGUID = 0x0C,
        SourceGUID = 0x0D,
        ReaderName = 0x0E,
        CredWire = 0x0F,
        /// <summary>
        /// Values jump from 0x0F to 0x15; the codes in between are not defined here.
        /// </summary>
        ECPDAta = 0x15,
        SiteSecretKey = 0x16,
        SitePublicKey = 0x17,
        NDEFData = 0x18,
        GaldarixKey = 0x19,

        /// <summary>
        /// The reader-configuration names of the types above.
        /// </summary>
        SendWiegandCredential = WIRE,
        RSSIVaue = TxPower,
        SlotNumber = ReaderAttribute,
        Flags = ReaderFlag,
        ProximityUUID = AdvertisementUUID,
        UUID = ServiceUUID,
        WiegandCredential = WiegandCredentialTamper,
        WiegandCredentialAccessGranted = WiegandCredentialOpenDoor,
        WaveDistance = WAVEDistance,
        ObfuscationKey = ObfuscationGUID,
        SourceKey = SourceGUID,
        AdvertisementName = ReaderName,

        /// <summary>
        /// The credential TLV of a direct or door credential app: the value starts with the
        /// credential's bit length in two bytes.
        /// </summary>
        ManufacturerSpecificDataWithDirectOrDoorCredentialAppTLVDataWithCredentialLength = WIRE,

        /// <summary>
        /// Marks the encrypted block that follows it, as GATTTypes.EncryptedDataFollows does.
        /// </summary>
        ManufacturerSpecificDataWithDirectOrDoorCredentialAppTLVDataWithCredentialLengthEncrypted = 0x40,

        /// <summary>
        /// Type byte of a manufacturer-specific block: the fixed first bit, OR the kind of block
        /// (the manufacturer number, or a quad reader command).
        /// </summary>
        ManufacturerSpecificDataFixedFirstBitNumber = 0x80,
        ManufacturerSpecificDataApple = 0x00,
        OdysseyCommand = 0x1A
    }
}
