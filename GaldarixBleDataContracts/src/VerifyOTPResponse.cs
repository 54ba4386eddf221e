using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    /// <summary>
    /// Returns only the token status after the OTP check.
    /// </summary>
    [DataContract]
    public class VerifyOTPResponse
    {
        /// <summary>
        /// Gets or sets token status.
        /// </summary>
        [DataMember]
        public TokenStatus TokenStatus { get; set; }
    }
}
