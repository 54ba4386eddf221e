/*
 * Serializable notification message with subject, body, an integer message ID and a date kept as a
 * string rather than a date type.
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    [DataContract]
    public class NotificationDetail
    {
        #region Properties

        [DataMember]
        public string Subject { get; set; }
        [DataMember]
        public string Body { get; set; }
        [DataMember]
        public string MessageDate { get; set; }
        [DataMember]
        public int MessageId { get; set; }

        #endregion Properties
    }
}
