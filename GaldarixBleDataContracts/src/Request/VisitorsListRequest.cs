/*
 * The building ID travels as a string here, not as an integer.
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts.Request
{
    [DataContract]
    public class VisitorsListRequest
    {
        [DataMember]
        public string BuildingId { get; set; }
    }
}
