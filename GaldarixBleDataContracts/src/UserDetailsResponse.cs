using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    /// <summary>
    /// Class containing properties.
    /// </summary>
    [DataContract]
    public class UserDetailsResponse
    {
        /// <summary>
        /// Gets or sets first name.
        /// </summary>
        [DataMember]
        public string FirstName { get; set; }

        /// <summary>
        /// Gets or sets last name.
        /// </summary>
        [DataMember]
        public string LastName { get; set; }

        /// <summary>
        /// Gets or sets mobile number.
        /// </summary>
        [DataMember]
        public string MobileNumber { get; set; }
    }
}
