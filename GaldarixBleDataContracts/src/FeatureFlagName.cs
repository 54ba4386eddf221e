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

        /// <summary>
        /// The callers' names for the alert-app flag above.
        /// </summary>
        [EnumMember]
        GaldarixAlert = KPXamarineWithGaldarixAlert,

        [EnumMember]
        GaldarixAlertBuiltIn = KPXamarineWithGaldarixAlert,

        [EnumMember]
        KPActiveShooterAlert = KPXamarineWithGaldarixAlert,

    }
}
