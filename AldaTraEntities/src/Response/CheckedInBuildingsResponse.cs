/*
 * Response wrapping a list of CheckedInBuilding entries under its Buildings member.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace AldaTra.Entities.Response
{    [DataContract]
    public class CheckedInBuildingsResponse
    {
        [DataMember]public List<CheckedInBuilding> Buildings { get; set; }
    }
}
