using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    /// <summary>
    /// Elevator is 8, not 1; values are explicit.
    /// </summary>
    [DataContract]
    public enum ReaderType
    {
        [EnumMember]
        Unknown = -1,

        [EnumMember]
        Reader = 0,

        [EnumMember]
        Elevator = 8
    }
}
