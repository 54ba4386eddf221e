/*
 * Request pairing an EmailId with a Pin, both sent as serialized strings.
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    [DataContract]
    public class ValidateAuthorizerRequest
    {
        [DataMember]
        public string EmailId { get; set; }

        [DataMember]
        public string Pin { get; set; }
    }
}
