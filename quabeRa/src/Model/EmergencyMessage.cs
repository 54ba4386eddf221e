/*
 * Describes one emergency as a data contract. It carries the enterprise and building ids, the
 * approval requirement, the type and status as enums, the ids of whoever initiated and approved
 * it, the drill mode and extra text. Because the class is marked [DataContract],
 * DataContractSerializer writes only [DataMember] properties, which here is all of them.
 */
using System;
using System.Runtime.Serialization;

namespace quabeRa.Model
{
    [DataContract]
    public class EmergencyMessage
    {
        [DataMember]
        public string EcGuid { get; set; }
        [DataMember]
        public int EnterpriseId { get; set; }
        [DataMember]
        public int BuildingId { get; set; }
        [DataMember]
        public bool IsIcApprovalRequired { get; set; }
        [DataMember]
        public Galdarix.Ble.DataContracts.EmergencyType Type { get; set; }
        [DataMember]
        public Galdarix.Ble.DataContracts.EmergencyStatus Status { get; set; }
        [DataMember]
        public int InitiatedBy { get; set; }
        [DataMember]
        public int ApprovedBy { get; set; }
        [DataMember]
        public bool IsDrillMode { get; set; }
        [DataMember]
        public string AdditionalInfo {get;set;}
    }
}
