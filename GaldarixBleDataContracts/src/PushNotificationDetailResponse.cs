using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    /// <summary>
    /// Class containing response.
    /// </summary>
    [DataContract]
    public class PushNotificationDetailResponse
    {
        /// <summary>
        /// Gets or sets notification body.
        /// </summary>
        [DataMember]
        public string NotificationBody { get; set; }
    }
}
