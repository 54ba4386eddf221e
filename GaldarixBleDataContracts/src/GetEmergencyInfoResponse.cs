using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    /// <summary>
    /// Class containing response.
    /// </summary>
    [DataContract]
    public class GetEmergencyInfoResponse
    {
        /// <summary>
        /// List containing details.
        /// </summary>
        [DataMember]
        public List<GetEmergencyReportInfo> GetEmergencyReportInfo { get; set; }

        /// <summary>
        /// Gets or sets emergency status.
        /// </summary>
        [DataMember]
        public EmergencyStatus EmergencyStatus { get; set; }

        /// <summary>
        /// Gets or sets default emergency subject.
        /// </summary>
        [DataMember]
        public string DefaultEmergencySubject { get; set; }

        /// <summary>
        /// Gets or sets default emergency text message.
        /// </summary>
        [DataMember]
        public string DefaultEmergencyTextMessage { get; set; }

        /// <summary>
        /// Gets or sets Emergency Live Stream Updates For CardHolder.
        /// </summary>
        [DataMember]
        public int EnableLiveUpdatesForCardHolder { get; set; }
    }
}
