using System.Runtime.Serialization;

namespace AldaTra.Entities.Enum
{
  [DataContract]
  public enum TokenStatus
  {
    /// <summary>
    /// None is -1, so default(TokenStatus) is NotProvided (0), not None.
    /// </summary>
    None = -1,
    NotProvided = 0,
    Valid = 1,
    Invalid = 2,
    Expired = 3,
    NotRequired = 4,
    NotEvaluated = 5
  }
}
