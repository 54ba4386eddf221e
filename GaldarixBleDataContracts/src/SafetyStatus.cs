/*
 * Enum of a user's safety answer: MarkSafe and Safe are 0, and NeedHelp is 1.
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    public enum SafetyStatus
    {
        /// <summary>
        /// NeedHelp is declared first but numbered 1, so default(SafetyStatus) is MarkSafe.
        /// </summary>
        [EnumMember]
        NeedHelp = 1,

        [EnumMember]
        MarkSafe = 0,

        /// <summary>
        /// Another name for MarkSafe.
        /// </summary>
        [EnumMember]
        Safe = MarkSafe
    }
}
