/*
 * Wraps emergency detail records in a single list for serialization, which is null if omitted.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts.Response
{
    [DataContract]
    public class GetEmergencyResponse
    {
        [DataMember]
        public List<GetEmergencyDetails> EmergencyDetails { get; set; }
    }
}
