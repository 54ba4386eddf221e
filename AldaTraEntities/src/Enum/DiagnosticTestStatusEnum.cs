/*
 * Diagnostic test outcomes for data contracts, serialized by member name; None is 0 and the rest
 * count up, so OK is 4.
 */
using System.Runtime.Serialization;

namespace AldaTra.Entities.Enum
{
    [DataContract]
    public enum DiagnosticTestStatusEnum
    {
        [EnumMember]
        None = 0,
        [EnumMember]
        NotCompleted,
        [EnumMember]
        Pending,
        [EnumMember]
        Failure,
        [EnumMember]
        OK
    }
}
