using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    /// <summary>
    /// None is 0, so an unset value reads as None.
    /// </summary>
    [DataContract]
    public enum UserType
    {
        [EnumMember]
        None,

        [EnumMember]
        Cardholder,

        [EnumMember]
        Authorizer
    }
}
