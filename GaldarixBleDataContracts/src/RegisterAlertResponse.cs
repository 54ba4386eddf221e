using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    /// <summary>
    /// Response that carries the alert pin issued on alert registration.
    /// </summary>
    [DataContract]
    public class RegisterAlertResponse
    {
        /// <summary>
        /// Gets or sets alert pin.
        /// </summary>
        [DataMember]
        public string AlertPin { get; set; }
    }
}
