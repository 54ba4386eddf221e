/*
 * Response types for the three location updates: config and UUID updates return the whole
 * Location, while an operation update returns only a LocationStatus.
 */
using System.Runtime.Serialization;
namespace AldaTra.Entities.Response {
    [DataContract]
    public class UpdateLocationConfigResponse {
        [DataMember]
        public Location Location { get; set; }
    }
    [DataContract]
    public class UpdateLocationOperationResponse {
        [DataMember]
        public LocationStatus LocationStatus { get; set; }
    }
    [DataContract]
    public class UpdateLocationUUIDResponse {
        [DataMember]
        public Location Location { get; set; }
    }
}
