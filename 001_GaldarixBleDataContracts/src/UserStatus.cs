using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    /// <summary>
    /// Unregistered is 0, so the default is unregistered.
    /// </summary>
    [DataContract]
    public enum UserStatus
    {
        [EnumMember]
        Unregistered,

        [EnumMember]
        Registered
    }
}
