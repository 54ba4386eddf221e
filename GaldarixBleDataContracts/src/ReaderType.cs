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
        Elevator = 8,

        /// <summary>
        /// Bits of a reader's ReaderType number: the RRR steps (512 per step) added to the action
        /// threshold, an LEQ reader, and a location reader.
        /// </summary>
        [EnumMember]
        RRR = 0x0600,

        [EnumMember]
        Leq = 0x0800,

        [EnumMember]
        Location = 0x1000
    }
}
