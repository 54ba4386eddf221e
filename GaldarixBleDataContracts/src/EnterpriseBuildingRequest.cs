/*
 * Carries a list of integer identifiers; an omitted list deserializes as null rather than as an
 * empty list.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    [DataContract]
    public class EnterpriseBuildingRequest
    {
        [DataMember]
        public List<int> EnterpriseIDs { get; set; }
    }
}
