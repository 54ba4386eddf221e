/*
 * Pairs two integer identifiers; either one left out of the input deserializes as 0.
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    [DataContract]
    public class EmergencyMessageRequest
    {
        [DataMember]
        public int EnterpriseId { get; set; }

        [DataMember]
        public int BuildingId { get; set; }
    }
}
