/*
 * Point states, each serialized as a colour name rather than its identifier.
 */
using System.Runtime.Serialization;

namespace AldaTra.Entities.Enum
{
  [DataContract]
  public enum StatusType
  {
    /// <summary>
    /// -1 keeps "no status" apart from Active, which is 0 and also the default value.
    /// </summary>
    [EnumMember(Value = "None")] None = -1,
    [EnumMember(Value = "Red")] Active = 0,
    [EnumMember(Value = "Yellow")] Fault = 1,
    [EnumMember(Value = "Green")] Restore = 2,
    [EnumMember(Value = "Grey")] NA = 3,
    [EnumMember(Value = "Flashing")] Propped = 4
  }
}
