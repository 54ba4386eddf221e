/*
 * Serializable incident notification with subject, body, date, incident IDs and video URL; three
 * credential properties are marked to stay out of serialization.
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    [DataContract]
    public class IncidentNotificationHistory
    {
        #region Properties

        [DataMember]
        public string Subject { get; set; }
        [DataMember]
        public string Body { get; set; }
        [DataMember]
        public string IncidentDate { get; set; }
        [DataMember]
        public string IncidentIds { get; set; }
        [DataMember]
        public string VideoUrl { get; set; }

        /// <summary>
        /// IgnoreDataMember keeps these three values off the serialized form, so they exist only on
        /// in-process objects.
        /// </summary>
        [IgnoreDataMember]
        public string AWSAccessKey { get; set; }
        [IgnoreDataMember]
        public string AWSSecretKey { get; set; }
        [IgnoreDataMember]
        public string AWSUserName { get; set; }

        #endregion
    }
}
