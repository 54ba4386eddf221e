using alraVo.Common;

namespace quabeRa.BleHelper
{
    /// <summary>
    /// Card formats that are not key fobs, left out when a fob card is looked up by its source
    /// GUID. The PKOC-ECDH path leaves out the same two formats by number, 53 and 32
    /// (alraVo.Common.CardFormatID).
    /// </summary>
    public enum CardFormatTypesID
    {
        /// <summary>Format 53.</summary>
        Ascom_6Bytes = (int)CardFormatID.kCardFormatID_PKOC,
        /// <summary>Format 32.</summary>
        KeyPadCode = (int)CardFormatID.kCardFormatID_Galdarix
    }
}
