/*
 * Response wrapping a list of FloorPlan entries as its single data member.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace AldaTra.Entities.Response
{    [DataContract]
    public class FloorPlansResponse
    {
        [DataMember] public List<FloorPlan> FloorPlans { get; set; }
    }
}
