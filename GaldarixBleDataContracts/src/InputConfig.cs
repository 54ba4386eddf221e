using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts {
    /// <summary>
    /// The wire values contain spaces and slashes, such as "N/C Galdarix Resistance".
    /// </summary>
    [DataContract(Name = "InputConfig")]
    public enum InputConfig {
        [EnumMember(Value = "N/C Galdarix Resistance")] NCGaldarixResistance,
        [EnumMember(Value = "N/O Galdarix Resistance")] NOGaldarixResistance
    }
}
