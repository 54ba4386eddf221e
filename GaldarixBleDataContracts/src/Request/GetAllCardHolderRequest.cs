/*
 * Combines integer enterprise and building identifiers with three string fields, a building
 * number, InstIds and a current date, none of which is parsed or validated here.
 */
using System;
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts.Request
{
    [DataContract]
    public class GetAllCardHolderRequest
    {
        [DataMember]
        public Int32 EnterpriseId { get; set; }

        [DataMember]
        public Int32 BuildingId { get; set; }

        [DataMember]
        public String BuildingNumber { get; set; }

        [DataMember]
        public String InstIds { get; set; }

        [DataMember]
        public String CurrentDate { get; set; }
    }
}
