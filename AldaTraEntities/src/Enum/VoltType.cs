/*
 * Supply voltages; each number equals its volts, and each serializes as text such as "12 V".
 */
using System.Runtime.Serialization;

namespace AldaTra.Entities.Enum
{
  [DataContract]
  public enum VoltType
  {
    [EnumMember(Value = "0 V")] Zero = 0,
    [EnumMember(Value = "12 V")] Twelve = 12,
    [EnumMember(Value = "24 V")] TwentyFour = 24
  }
}
