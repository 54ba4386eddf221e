/*
 * Adds location settings to TokenDetails. Both config types travel as plain ints rather than
 * enums, and both door times are unsigned, so they cannot be negative.
 */
using System.Runtime.Serialization;
using AldaTra.Entities.Enum;
namespace AldaTra.Entities.Request {
    [DataContract]
    public class UpdateLocationConfigRequest : TokenDetails {
        [DataMember]
        public int PrimaryConfigType { get; set; }
        [DataMember]
        public int OutputConfigType { get; set; }
        [DataMember]
        public uint DoorTime { get; set; }
        [DataMember]
        public uint AdaDoorTime { get; set; }
    }
}
