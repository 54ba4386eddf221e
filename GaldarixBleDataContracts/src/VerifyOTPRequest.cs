/*
 * Request grouping a mobile number, a carrier name, a Pin and an integer CountryId. CountryId is a
 * value type, so when the payload omits it, it reads as 0.
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    [DataContract]
    public class VerifyOTPRequest
    {
        [DataMember]
        public string MobileCarrier { get; set; }

        [DataMember]
        public string MobileNumber { get; set; }

        [DataMember]
        public string Pin { get; set; }

        [DataMember]
        public int CountryId { get; set; }
    }
}
