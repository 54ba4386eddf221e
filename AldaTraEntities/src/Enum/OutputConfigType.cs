/*
 * Lock output wiring modes, serialized under the contract name "OutputConfig" with readable
 * labels. Even values are fail-safe and odd values fail-secure. Halving a value picks the supply;
 * for example, 3 is odd, so it is fail-secure, and 3 / 2 = 1 gives 12V.
 */
using System.Runtime.Serialization;

namespace AldaTra.Entities.Enum
{
  [DataContract(Name = "OutputConfig")]
  public enum OutputConfigType
  {
    [EnumMember(Value = "Fail-Safe 24V")] FailSafe24V = 0,
    [EnumMember(Value = "Fail-Secure 24V")] FailSecure24V = 1,
    [EnumMember(Value = "Fail-Safe 12V")] FailSafe12V = 2,
    [EnumMember(Value = "Fail-Secure 12V")] FailSecure12V = 3,
    [EnumMember(Value = "Fail-Safe Relay")] FailSafeRelay = 4,
    [EnumMember(Value = "Fail-Secure Relay")] FailSecureRelay = 5
  }
}
