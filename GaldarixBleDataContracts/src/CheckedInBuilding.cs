/*
 * Data contract for a building with its location, a geofence radius and the institutions it
 * belongs to.
 */
namespace Galdarix.Ble.DataContracts
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContractAttribute]
    public class CheckedInBuilding
    {
        [DataMemberAttribute]
        public int BuildingId { get; set; }

        [DataMemberAttribute]
        public string BuildingNumbers { get; set; }

        [DataMemberAttribute]
        public string BuildingDescription { get; set; }

        /// <summary>
        /// Latitude and longitude are decimal, so coordinate values round-trip without binary
        /// floating-point rounding.
        /// </summary>
        [DataMemberAttribute]
        public decimal Latitude { get; set; }

        [DataMemberAttribute]
        public decimal Longitude { get; set; }

        [DataMemberAttribute]
        public int GeofenceRadius { get; set; }

        /// <summary>
        /// Null unless set; no empty list is created.
        /// </summary>
        [DataMemberAttribute]
        public List<Institution> Institutions { get; set; }
    }
}
