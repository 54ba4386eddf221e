using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    /// <summary>
    /// All card identifiers are strings, so leading zeros or non-numeric values pass unchanged.
    /// </summary>
    [DataContract]
    public class CardDetails
    {
        #region Properties

        [DataMember]
        public string ExternalNumber { get; set; }
        [DataMember]
        public string CardID { get; set; }
        [DataMember]
        public string VirtualCard { get; set; }
        /// <summary>
        /// The card format (CardFormatID: 32 Galdarix, 53 PKOC) and the parts of its number.
        /// </summary>
        [DataMember]
        public int CardFormatID { get; set; }
        [DataMember]
        public int CardNumber { get; set; }
        [DataMember]
        public int CityCode { get; set; }
        [DataMember]
        public int OfflineCode { get; set; }
        [DataMember]
        public int BitCount { get; set; }
        /// <summary>
        /// Links the card to its EncryptionGuid entry.
        /// </summary>
        [DataMember]
        public string SourceGuid { get; set; }
        #endregion Properties
    }
}
