/*
 * Data contract for a cardholder's identity and contact details, flag integers, a token, an image
 * URL and a reference identifier, sent alongside card data in NFC queue messages.
 */
namespace Galdarix.Ble.DataContracts
{
    using System.Runtime.Serialization;
    [DataContractAttribute]
    public class CardHolderData
    {
        [DataMemberAttribute]
        public int CardholderId { get; set; }
        [DataMemberAttribute]
        public string FirstName { get; set; }
        [DataMemberAttribute]
        public string LastName { get; set; }
        [DataMemberAttribute]
        public string MiddleName { get; set; }
        [DataMemberAttribute]
        public int CardHolderFlags { get; set; }
        [DataMemberAttribute]
        public int NCFlag { get; set; }
        [DataMemberAttribute]
        public string EmailId { get; set; }
        [DataMemberAttribute]
        public string PhoneNumber { get; set; }
        [DataMemberAttribute]
        public string CountryCode { get; set; }
        /// <summary>
        /// Byte array member, which DataContractSerializer writes as a base64 element; an unset
        /// value stays null.
        /// </summary>
        [DataMemberAttribute]
        public byte[] SharingInstanceIdentifier { get; set; } 
        [DataMemberAttribute]
        public string Token { get; set; }
        [DataMemberAttribute]
        public string ImageUrl { get; set; }
        [DataMemberAttribute]
        public string ReferenceIdentifier { get; set; }
    }
}
