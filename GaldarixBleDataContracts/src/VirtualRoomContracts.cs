/*
 * Contracts for emergency data: VirtualRoomRequest names an emergency by string ID,
 * EmergencyResponse reports its state, EmergencyInitiatorDetailsResponse describes the initiating
 * cardholder, and EmergencyMessageResponse lists EmergencyTypeMessage items. The types are
 * independent, and nothing here links them beyond the shared EmergencyType enum and the building
 * ID fields.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    [DataContract]
    public class VirtualRoomRequest
    {
        [DataMember]
        public string EmergencyId { get; set; }
    }

    [DataContract]
    public class EmergencyResponse
    {
        /// <summary>
        /// EcGuid is a string here, whereas EmergencyReportInfoResponse types it as Guid, so moving
        /// a value between the two needs explicit formatting or parsing.
        /// </summary>
        [DataMember]
        public string EcGuid { get; set; }

        [DataMember]
        public int EnterpriseId { get; set; }

        [DataMember]
        public bool IsIcApprovalRequired { get; set; }

        [DataMember]
        public EmergencyStatus Status { get; set; }

        [DataMember]
        public bool IsEmergencyInitiated { get; set; }

        /// <summary>
        /// Marked IgnoreDataMember, so it stays in memory only and is never written to or read from
        /// the serialized form.
        /// </summary>
        [IgnoreDataMember]
        public int InitiatedCardHolderId { get; set; }

        [DataMember]
        public int BuildingId { get; set; }

        [DataMember]
        public bool IsDrilMode { get; set; }

        [DataMember]
        public EmergencyType EmergencyType { get; set; }

        /// <summary>
        /// LastUpdateDate is a string, not a DateTime, so no date format is enforced here.
        /// </summary>
        [DataMember]
        public string LastUpdateDate { get; set; }

        [DataMember]
        public int EnableLiveUpdates { get; set; }
    }

    [DataContract]
    public class EmergencyInitiatorDetailsResponse
    {
        [DataMember]
        public int CardHolderId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string EmailId { get; set; }

        [DataMember]
        public string MobileNumber { get; set; }

        [DataMember]
        public string Image { get; set; }

        [DataMember]
        public string Address { get; set; }

        [DataMember]
        public int BuildingId { get; set; }

        [DataMember]
        public bool IsDrill { get; set; }

        [DataMember]
        public string AdditionalInfo { get; set; }

        [DataMember]
        public EmergencyType EmergencyType { get; set; }

        [DataMember]
        public string EmergencyImage { get; set; }

        [DataMember]
        public string EmergencyInitiatTime { get; set; }
    }

    [DataContract]
    public class EmergencyMessageResponse
    {
        [DataMember]
        public List<EmergencyTypeMessage> EmergencyMessage { get; set; }
    }
}
