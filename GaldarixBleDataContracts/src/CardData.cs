/*
 * Data contract for one credential card: numeric card and code fields, a credential string, flag
 * and bit-count integers, and string identifiers for provisioning and reference.
 */
namespace Galdarix.Ble.DataContracts
{
    using System.Runtime.Serialization;
    [DataContractAttribute]
    public class CardData
    {
        [DataMemberAttribute]
        public int CardId { get; set; }
        /// <summary>
        /// Same name and type as CardHolderData.CardholderId, and NfcQueueMessage carries one
        /// CardHolderData together with a list of these cards.
        /// </summary>
        [DataMemberAttribute]
        public int CardholderId { get; set; }
        [DataMemberAttribute]
        public int CityCode { get; set; }
        [DataMemberAttribute]
        public int OfflineCode { get; set; }
        [DataMemberAttribute]
        public int CardNumber { get; set; }
        [DataMemberAttribute]
        public string ExternalNumber { get; set; }
        [DataMemberAttribute]
        public string Credential { get; set; }
        /// <summary>
        /// Raw int; this contract defines no bit meanings for it.
        /// </summary>
        [DataMemberAttribute]
        public int Flags { get; set; }
        [DataMemberAttribute]
        public int BitCount { get; set; }
        [DataMemberAttribute]
        public string ProvisioningCredentialIdentifier { get; set; }
        [DataMemberAttribute]
        public int CardFormatId { get; set; }
        [DataMemberAttribute]
        public string ReferenceIdentifier { get; set; }
    }
}
