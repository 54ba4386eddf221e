/*
 * Shares the BuildingNumber, InstIds and CurrentDate strings with GetAllCardHolderRequest, but
 * identifies the emergency by a string rather than the Guid that EmergencyImageRequest uses.
 */
using System;
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts.Request
{
    [DataContract]
    public class NewVirtualRoomRequest
    {
        [DataMember]
        public String EmergencyId { get; set; }

        [DataMember]
        public String BuildingNumber { get; set; }

        [DataMember]
        public Int32 EnterpriseId { get; set; }

        [DataMember]
        public String CurrentDate { get; set; }

        [DataMember]
        public String InstIds { get; set; }

    }
}
