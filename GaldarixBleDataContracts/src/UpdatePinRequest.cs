/*
 * Request pairing an email string with a UserType value; both are serialized data members.
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    [DataContract]
    public class UpdatePinRequest
    {
        [DataMember]
        public string EmailId { get; set; }

        [DataMember]
        public UserType UserType { get; set; }
    }
}
