/*
 * Carries one enterprise identifier, an array of building identifiers that is null when omitted,
 * and an IsIc flag that then is false.
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts.Request
{
    [DataContract]
    public class GetEmergencyRequest
    {
        [DataMember]
        public int EnterpriseId { get; set; }

        [DataMember]
        public int[] BuildingIds { get; set; }

        [DataMember]
        public bool IsIc { get; set; }
    }
}
