/*
 * Carries a designator, a boolean target state and a nullable Duration that callers may leave out.
 */
using System.Runtime.Serialization;
namespace AldaTra.Entities.Request {
    [DataContract]
    public class UpdateLocationOperationRequest {
        [DataMember]
        public string Designator { get; set; }
        [DataMember]
        public bool State { get; set; }
        [DataMember]
        public int? Duration { get; set; }
    }
}
