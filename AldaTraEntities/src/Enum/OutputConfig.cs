/*
 * Output drive choices; the voltage members' numbers equal their volts, 12 and 24.
 */
using System.Runtime.Serialization;

namespace AldaTra.Entities.Enum
{
  [DataContract]
  public enum OutputConfig
  {
    [EnumMember] Relay = 1,
    [EnumMember] Twelve = 12,
    [EnumMember] TwentyFour = 24
  }
}
