using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    /// <summary>
    /// Starts at 1, so 0 is not a defined flag.
    /// </summary>
    [DataContract]
    public enum FeatureFlagName
    {
        [EnumMember]
        KPXamarineWithGaldarixAlert = 1,

    }
}
