/*
 * Request carrying a single serialized email string, EmailId.
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    [DataContract]
    public class UserDetailsRequest
    {
        [DataMember]
        public string EmailId { get; set; }
    }
}
