using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    /// <summary>
    /// Class containing list.
    /// </summary>
    [DataContract]
    public class NotificationHistoryResponse
    {
        /// <summary>
        /// Gets or sets notification history data.
        /// </summary>
        [DataMember]
        public List<NotificationDetail> HistoryData { get; set; }
    }
}
