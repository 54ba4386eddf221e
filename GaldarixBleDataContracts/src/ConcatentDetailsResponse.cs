/*
 * Declares ContactDetailsResponse, an email and mobile number pair sent as two strings.
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    [DataContract]
    public class ContactDetailsResponse
    {
        [DataMember]
        public string EmailId { get; set; }
        [DataMember]
        public string MobileNumber { get; set; }
    }
}
