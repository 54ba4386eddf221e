/*
 * Diagnostic test states carried by UpdateLocationOperationRequest; None is the zero default,
 * followed by NotCompleted, Pending, Failure and OK.
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    [DataContract]
    public enum DiagnosticTestStatusType
    {
        [EnumMember]
        None,

        [EnumMember]
        NotCompleted,

        [EnumMember]
        Pending,

        [EnumMember]
        Failure,

        [EnumMember]
        OK,
    }
}
