/*
 * Base request fields, a token status and a cardholder id, inherited by the location config and
 * UUID requests.
 */
using System.Runtime.Serialization;
using AldaTra.Entities.Enum;
namespace AldaTra.Entities.Request {
    [DataContract]
    public class TokenDetails {
        [DataMember]
        public TokenStatus TokenStatus { get; set; }
        [DataMember]
        public int CardholderId { get; set; }
    }
}
