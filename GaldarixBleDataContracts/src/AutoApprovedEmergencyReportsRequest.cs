/*
 * Carries one emergency identifier as a string, set through its DataMember attribute.
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    [DataContract]
    public class AutoApprovedEmergencyReportsRequest
    {
        [DataMember]
        public string EmergencyId { get; set; }
    }
}
