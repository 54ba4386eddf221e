/*
 * Wraps EmergencyTypes entries in one data-contract list member, which is null when omitted.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts.Response
{
    [DataContract]
    public class EmergencyTypeResponse
    {
        [DataMember]
        public List<EmergencyTypes> EmergencyTypes { get; set; }
    }
}
