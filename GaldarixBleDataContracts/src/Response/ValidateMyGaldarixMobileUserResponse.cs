using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts.Response
{
    /// <summary>
    /// Validation result for a mobile user: type, status, the security token for later calls, and
    /// whether the institution has alerts and cardholder notifications enabled.
    /// </summary>
    [DataContract]
    public class ValidateMyGaldarixMobileUserResponse
    {
        /// <summary>
        /// User type of the user
        /// </summary>
        [DataMember]
        public UserType UserType { get; set; }

        /// <summary>
        /// User status of the user
        /// </summary>
        [DataMember]
        public UserStatus UserStatus { get; set; }

        /// <summary>
        /// Security token
        /// </summary>
        [DataMember]
        public string SecurityToken { get; set; }

        /// <summary>
        /// To check if institution is having alerts and card holder notification enabled
        /// </summary>
        [DataMember]
        public bool InstAlertEnabled { get; set; }
    }
}
