/*
 * Wraps the building list for serialization; the list stays null if it is absent from the payload.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    [DataContract]
    public class BuildingListResponse
    {
        [DataMember]
        public List<Building> BuildingList { get; set; }
    }
}
