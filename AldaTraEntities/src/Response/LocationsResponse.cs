/*
 * Response carrying a list of Location entries; the region markers between attribute and class do
 * not change serialization.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace AldaTra.Entities.Response
{    [DataContract]
    #region Response
    public class LocationsResponse
    {
        [DataMember]
        public List<Location> Locations { get; set; }
    }
    #endregion Response
}
