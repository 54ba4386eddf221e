/*
 * Groups four enterprise replies: one EnterpriseId and ServiceGuid pair, plus wrappers for lists
 * of enterprise buildings, configurations and enterprises. List members read as null, not empty,
 * when the payload omits them.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    [DataContract]
    public class EnteriseServiceGuidResponse
    {
        [DataMember]
        public int EnterpriseId { get; set; }

        [DataMember]
        public string ServiceGuid { get; set; }
      
    }
    [DataContract]
    public class EnterpriseBuildingResponse
    {
        [DataMember]
        public List<EnterpriseBuilding> EnterpriseBuildings { get; set; }
    }
    [DataContract]
    public class EnterpriseConfigurationResponse
    {
        [DataMember]
        public List<EnterpriseConfiguration> EnterpriseConfigurations { get; set; }
    }

    [DataContract]
    public class EnterpriseResponse
    {
        [DataMember]
        public List<Enterprise> EnterpriseList { get; set; }
    }
}
