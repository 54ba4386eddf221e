/*
 * Has the same names and numbers, 0 through 4, as DiagnosticTestStatusEnum; StatusFinalize carries
 * this type for its diagnostic status.
 */
using System;
using System.Runtime.Serialization;

namespace AldaTra.Entities.Enum
{
    [DataContract]
    public enum DiagnosticTestStatusType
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
