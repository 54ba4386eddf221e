/*
 * Carries string identifiers for a report and its emergency, an IsStatus flag and a text message.
 * IsStatus is false when absent, and the strings are null.
 */
using System;
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    [DataContract]
    public class EmergencyReportApprovalRequest
    {
        [DataMember]
        public String EmergencyReportId { get; set; }

        [DataMember]
        public Boolean IsStatus { get; set; }

        [DataMember]
        public String EmergencyId { get; set; }

        [DataMember]
        public String EmergencyTextMessage { get; set; }
    
    }
}
