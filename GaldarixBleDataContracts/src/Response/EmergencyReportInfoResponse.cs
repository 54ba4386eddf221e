/*
 * Response describing one reported emergency through a string report ID, a Guid, enterprise and
 * building integers, and an image path string. EcGuid, EnterpriseID and BuildingID are value
 * types, so an unset one reads as its default rather than null.
 */
using System;
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts.Response
{   
    [DataContract]
    public class EmergencyReportInfoResponse
    {     
        [DataMember]
        public string EmergencyReportedID { get; set; }
                
        [DataMember]
        public Guid EcGuid { get; set; }
        
        [DataMember]
        public int EnterpriseID { get; set; }
       
        [DataMember]
        public int BuildingID { get; set; }

        [DataMember]
        public string EmergencyImageWithPath { get; set; }
    }
}
