using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts.Response
{
    /// <summary>
    /// Class containing properties for response
    /// </summary>
    [DataContract]
    public class RegisterMyGaldarixMobileUserResponse
    {
        /// <summary>
        /// Security token of type string got RegisterVirtualCardMyGaldarixMobile SP
        /// </summary>
        [DataMember]
        public string SecurityToken { get; set; }

        /// <summary>
        /// Virtual card of type string got RegisterVirtualCardMyGaldarixMobile SP
        /// </summary>
        [DataMember]
        public string VirtualCard { get; set; }

        /// <summary>
        /// cardholder details
        /// </summary>
        [DataMember]
        public CardholderDetails CardholderDetails { get; set; }

        /// <summary>
        /// Alert pin
        /// </summary>
        [DataMember]
        public string AlertPin { get; set; }

        /// <summary>
        /// Card details
        /// </summary>
        [DataMember]
        public CardDetails CardDetails { get; set; }
    }
}
