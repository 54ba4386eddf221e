namespace Galdarix.Ble.DataContracts
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Class containing response.
    /// </summary>
    [DataContract]
    public class TokenResponse
    {
        /// <summary>
        /// Gets or sets token.
        /// </summary>
        [DataMember]
        public string Token { get; set; }

        /// <summary>
        /// Gets or sets cardholder id.
        /// </summary>
        [DataMember]
        public int CardholderId { get; set; }

        /// <summary>
        /// Gets or sets tech app user type.
        /// </summary>
        [DataMember]
        public TechAppUserType TechAppUserType { get; set; }
    }
}
