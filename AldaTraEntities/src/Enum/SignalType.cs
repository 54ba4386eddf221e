/*
 * Direction of a signal point: input or output.
 */
using System.Runtime.Serialization;
namespace AldaTra.Entities.Enum
{
  [DataContract]
  public enum SignalType
  {
    [EnumMember(Value = "Input")] Input = 0,
    [EnumMember(Value = "Output")] Output = 1
  }
}
