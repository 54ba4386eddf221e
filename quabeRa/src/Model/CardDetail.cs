/*
 * Holds the fields of one access card as plain properties. String identifiers are ExternalNumber,
 * CardID, VirtualCard and SourceGuid. Integer values include the format id, city and offline
 * codes, card number, bit count, and the HighCard3, HighCard2, HighCard and LowCard parts. There
 * is no logic; each value is whatever the caller or deserializer sets.
 */
using System;
using System.Runtime.Serialization;

namespace quabeRa.Model
{
    [Serializable]
    public class CardDetail
    {
        [DataMember]
        public string ExternalNumber { get; set; }
        [DataMember]
        public string CardID { get; set; }
        [DataMember]
        public string VirtualCard { get; set; }
        [DataMember]
        public int CardFormatID { get; set; }
        [DataMember]
        public int CityCode { get; set; }
        [DataMember]
        public int OfflineCode { get; set; }
        [DataMember]
        public int CardNumber { get; set; }
        [DataMember]
        public int Bits { get; set; }
        [DataMember]
        public int HighCard3 { get; set; }
        [DataMember]
        public int HighCard2 { get; set; }
        [DataMember]
        public int HighCard { get; set; }
        [DataMember]
        public int LowCard { get; set; }
        [DataMember]
        public string SourceGuid { get; set; }

    }
}
