using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    /// <summary>
    /// Contains response.
    /// </summary>
    [DataContract]
    public class GimbalErrorResponse
    {
        /// <summary>
        /// Gets or sets Error.
        /// </summary>
        [DataMember(Name = "error")]
        public GimbalError Error { get; set; }
    }

    /// <summary>
    /// Instanciates GimbalError.
    /// </summary>
    [DataContract]
    public class GimbalError
    {
        /// <summary>
        /// Gets or sets error code.
        /// </summary>
        [DataMember(Name = "code")]
        public string Code { get; set; }

        /// <summary>
        /// Gets or sets error message.
        /// </summary>
        [DataMember(Name = "message")]
        public string Message { get; set; }
    }
}
