using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    /// <summary>
    /// Carries the token returned after the authorizer is validated.
    /// </summary>
    [DataContract]
    public class ValidateAuthorizerResponse
    {
        /// <summary>
        /// Gets or sets token.
        /// </summary>
        [DataMember]
        public string Token { get; set; }
    }
}
