using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    /// <summary>
    /// Class containing properties.
    /// </summary>
    [DataContract]
    public class ReaderSettingsResponse : ReaderSettings
    {
        /// <summary>
        /// Gets or sets building num.
        /// </summary>
        [DataMember]
        public string BuildingNum { get; set; }

        /// <summary>
        /// Gets or sets reader num.
        /// </summary>
        [DataMember]
        public string ReaderNum { get; set; }
    }
}
