/*
 * Progress of testing, ordered Pending, then Partial, then Complete.
 */
using System.Runtime.Serialization;

namespace AldaTra.Entities.Enum
{
  [DataContract(Name = "TestedStatus")]
  public enum TestedStatus
  {
    /// <summary>
    /// Pending is 0, so an unset value reads as pending.
    /// </summary>
    [EnumMember(Value = "Pending")] Pending = 0,
    [EnumMember(Value = "Partial")] Partial = 1,
    [EnumMember(Value = "Complete")] Complete = 2
  }
}
