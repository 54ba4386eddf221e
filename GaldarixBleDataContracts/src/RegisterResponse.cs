using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    /// <summary>
    /// Class containing properties for response.
    /// </summary>
    [DataContract]
    public class RegisterResponse
    {
        /// <summary>
        /// Gets or sets security token of type string got from RegisterVirtualCardMyGaldarixMobile SP.
        /// </summary>
        [DataMember]
        public string SecurityToken { get; set; }

        /// <summary>
        /// Gets or sets virtual card of type string got from RegisterVirtualCardMyGaldarixMobile SP.
        /// </summary>
        [DataMember]
        public string VirtualCard { get; set; }

        /// <summary>
        /// Gets or sets cardholder details.
        /// </summary>
        [DataMember]
        public CardholderDetails CardholderDetails { get; set; }

        /// <summary>
        /// Gets or sets alert pin.
        /// </summary>
        [DataMember]
        public string AlertPin { get; set; }

        /// <summary>
        /// Gets or sets card details.
        /// </summary>
        [DataMember]
        public CardDetails CardDetails { get; set; }
        /// <summary>
        /// Gets or sets all cards of the user.
        /// </summary>
        [DataMember]
        public List<CardDetails> CardDetailsList { get; set; }
        /// <summary>
        /// Gets or sets the enterprise subscriptions.
        /// </summary>
        [DataMember]
        public List<EnterpriseSubscription> EnterpriseSubscriptions { get; set; }
    }
}
