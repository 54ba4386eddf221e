/*
 * Data contract pairing a cardholder id with a TokenStatus value.
 */
using System.Runtime.Serialization;
using Galdarix.Ble.DataContracts;

namespace Galdarix.Ble.DataContracts
{
    [DataContract]
    public class TokenDetails
    {
        /// <summary>
        /// Unset, this reads as NotProvided (0).
        /// </summary>
        [DataMember]
        public TokenStatus TokenStatus { get; set; }

        [DataMember]
        public int CardholderId { get; set; }
    }
}
