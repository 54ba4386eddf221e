/*
 * Serializable building record with a position, a geofence radius and the institutions linked to
 * the building.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
namespace AldaTra.Entities
{

    [DataContract]
    public class CheckedInBuilding
    {
        [DataMember]
        public int BuildingID { get; set; }

        [DataMember]
        public string BuildingNumber { get; set; }
        [DataMember]
        public string BuildingName { get; set; }

        [DataMember]
        public decimal Latitude { get; set; }
        [DataMember]
        public decimal Longitude { get; set; }
        [DataMember]
        public int GeofenceRadius { get; set; }
        [DataMember]
        public List<Institution> Institutions { get; set; }

        public CheckedInBuilding()
        {
            // Starts with an empty list so callers can add right away; DataContractSerializer
            // skips constructors, so a deserialized payload without Institutions leaves it null.
            Institutions = new List<Institution>();
        }
    }
}
