/*
 * Adds a hardware kind, a UUID and an optional force flag to TokenDetails; the hardware kind is
 * sent as an int, not the enum.
 */
using System.Runtime.Serialization;
using AldaTra.Entities.Enum;

namespace AldaTra.Entities.Request {
    [DataContract]
    public class UpdateLocationUUIDRequest : TokenDetails {
        [DataMember]
        public int HardwareType { get; set; }
        [DataMember]
        public string UUID { get; set; }
        [DataMember]
        public bool? ForceUpdate { get; set; }
    }
}
