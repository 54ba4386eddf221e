using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    /// <summary>
    /// Same shape as ValidateMyGaldarixMobileUserResponse plus IsDualPinSubscribed, so a client
    /// reading either one finds the first four members under the same names.
    /// </summary>
    [DataContract]
    public class ValidateUserResponse
    {
        /// <summary>
        /// Gets or sets user type.
        /// </summary>
        [DataMember]
        public UserType UserType { get; set; }

        /// <summary>
        /// Gets or sets user status.
        /// </summary>
        [DataMember]
        public UserStatus UserStatus { get; set; }

        /// <summary>
        /// Gets or sets for https communication.
        /// </summary>
        [DataMember]
        public string SecurityToken { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether institution is having alerts and card holder notification enabled.
        /// </summary>
        [DataMember]
        public bool InstAlertEnabled { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether is dual pin subscribed.
        /// </summary>
        [DataMember]
        public bool IsDualPinSubscribed { get; set; }
    }
}
