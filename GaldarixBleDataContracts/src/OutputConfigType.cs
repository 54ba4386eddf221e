/*
 * Output wiring options that combine fail-safe or fail-secure with 24V, 12V or relay, and whose
 * EnumMember values are the wire text. The DataContract Name makes the contract name
 * "OutputConfig", not "OutputConfigType".
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts {
    [DataContract(Name = "OutputConfig")]
    public enum OutputConfigType {
        [EnumMember(Value = "Fail-Safe 24V")] FailSafe24V,
        [EnumMember(Value = "Fail-Secure 24V")] FailSecure24V,
        [EnumMember(Value = "Fail-Safe 12V")] FailSafe12V,
        [EnumMember(Value = "Fail-Secure 12V")]  FailSecure12V,
        [EnumMember(Value = "Fail-Safe Relay")] FailSafeRelay,
        [EnumMember(Value = "Fail-Secure Relay")]  FailSecureRelay
    }
}
