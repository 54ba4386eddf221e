using System.Runtime.Serialization;
namespace AldaTra.Entities.Enum
{
    [DataContract(Name = "InputConfigType")]
    public enum InputConfigType
    {
        /// <summary>
        /// Implicit values: NCGaldarixResistance is 0 and NOGaldarixResistance is 1.
        /// </summary>
        [EnumMember(Value = "N/C Galdarix Resistance")] NCGaldarixResistance,
        [EnumMember(Value = "N/O Galdarix Resistance")] NOGaldarixResistance
    }
}
