using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    /// <summary>
    /// Contains response.
    /// </summary>
    [DataContract]
    public class PresenceBeaconResponse
    {
        /// <summary>
        /// Gets or sets beacon.
        /// </summary>
        [DataMember]
        public PresenceBeacon Beacon { get; set; }

        /// <summary>
        /// Gets or sets is successful.
        /// </summary>
        [DataMember]
        public bool IsSuccessful { get; set; }

        /// <summary>
        /// Gets or sets message.
        /// </summary>
        [DataMember]
        public string Message { get; set; }
    }
}
