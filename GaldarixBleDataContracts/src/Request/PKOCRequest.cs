/*
 * Pairs a card holder ID with a security token string for a PKOC request.
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts.Request
{
    [DataContract]
    public class PKOCRequest
    {
        [DataMember]
        public int CardHolderId { get; set; }

        [DataMember]
        public string SecurityToken { get; set; }
    }
}
