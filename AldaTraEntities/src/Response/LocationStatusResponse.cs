/*
 * Response wrapping a single LocationStatus for serialization.
 */
using System.Runtime.Serialization;
namespace AldaTra.Entities.Response {
    [DataContract]
    public class LocationStatusResponse {
        [DataMember]
        public LocationStatus LocationStatus { get; set; }
    }
}
