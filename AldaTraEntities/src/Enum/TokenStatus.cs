/*
 * Outcomes of a token check; the bare EnumMember attributes serialize each member under its own
 * name.
 */
using System.Runtime.Serialization;

namespace AldaTra.Entities.Enum
{
  [DataContract]
  public enum TokenStatus
  {
    /// <summary>
    /// -1 is kept apart from NotProvided, which is 0 and also the default value.
    /// </summary>
    [EnumMember]
    None = -1,
    [EnumMember]
    NotProvided = 0,
    [EnumMember]
    Valid = 1,
    [EnumMember]
    Invalid = 2,
    [EnumMember]
    Expired = 3,
    [EnumMember]
    NotRequired = 4,
    [EnumMember]
    NotEvaluated = 5
  }
}
