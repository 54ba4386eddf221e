using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    /// <summary>
    /// NotProvided is 0, so an unset status reads as not provided.
    /// </summary>
    [DataContract]
    public enum TokenStatus
    {
        [EnumMember]
        NotProvided = 0,

        [EnumMember]
        Valid = 1,

        [EnumMember]
        Invalid = 2,

        [EnumMember]
        Expired = 3,

        [EnumMember]
        NotRequired = 4,

        /// <summary>
        /// The mocks' name for a valid token.
        /// </summary>
        [EnumMember]
        ValidationSuccess = Valid,

        /// <summary>
        /// The name the client gives an invalid token (HTTP 400).
        /// </summary>
        [EnumMember]
        TokenInvalid = Invalid,

        /// <summary>
        /// Another name for Invalid.
        /// </summary>
        [EnumMember]
        Invalid_Token = Invalid,

        /// <summary>
        /// The request failed for a reason the user must settle by hand; the client shows no retry
        /// toast for it.
        /// </summary>
        [EnumMember]
        ManualUpdate = 5
    }
}
