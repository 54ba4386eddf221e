using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    /// <summary>
    /// Class containing list.
    /// </summary>
    [DataContract]
    public class MissingNotificationResponse
    {
        /// <summary>
        /// Gets or sets missing data.
        /// </summary>
        [DataMember]
        public List<NotificationDetail> MissingData { get; set; }

        /// <summary>
        /// Gets or sets missing incident.
        /// </summary>
        [DataMember]
        public List<IncidentNotificationHistory> MissingIncident { get; set; }
    }
}
