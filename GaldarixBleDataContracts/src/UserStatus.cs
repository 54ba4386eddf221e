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
        Registered,

        /// <summary>
        /// A user who has not registered this app yet, or whose session was wiped.
        /// </summary>
        [EnumMember]
        New = Unregistered,

        [EnumMember]
        NotAssociated = Unregistered,

        [EnumMember]
        Inactive = Unregistered,

        [EnumMember]
        Invalid = Unregistered,

        /// <summary>
        /// A registered user; registering again moves the account to this device.
        /// </summary>
        [EnumMember]
        Active = Registered,

        [EnumMember]
        Existing = Registered,

        [EnumMember]
        AssociatedWithOtherDevice = Registered
    }
}
