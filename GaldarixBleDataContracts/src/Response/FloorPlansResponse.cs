/*
 * Wraps a list of FloorPlan entries as the single member of the response.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts.Response
{
    [DataContract]
    public class FloorPlansResponse
    {
        [DataMember]
        public List<FloorPlan> FloorPlans { get; set; }
    }
}
