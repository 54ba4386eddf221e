using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    /// <summary>
    /// Common outcome fields: success flag, message and token status. Derived responses inherit
    /// these as data members.
    /// </summary>
    [DataContract]
    public class ResponseBase
    {
        /// <summary>
        /// Gets or sets a value indicating whether is success.
        /// </summary>
        [DataMember]
        public bool IsSuccess { get; set; }

        /// <summary>
        /// Gets or sets message.
        /// </summary>
        [DataMember]
        public string Message { get; set; }

        /// <summary>
        /// Gets or sets token status.
        /// </summary>
        [DataMember]
        public TokenStatus TokenStatus { get; set; }
        /// <summary>
        /// Gets or sets error code; 10001 means the PKOC attributes are not valid.
        /// </summary>
        [DataMember]
        public int ErrorCode { get; set; }
    }
}
