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
        NotRequired = 4
    }
}
