/*
 * Returns the card's details as one CardDetails value under the name CardDetail.
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts.Response
{
    [DataContract]
    public class UpdatePKOCResponse
    {
        [DataMember]
        public CardDetails CardDetail { get; set; }
    }
}
