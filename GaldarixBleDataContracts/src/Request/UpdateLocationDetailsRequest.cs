/*
 * Updates a location's primary and output configuration, which are sent as their EnumMember texts,
 * plus two door times as unsigned integers whose unit the contract does not state.
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts.Request {
    [DataContract]
    public class UpdateLocationDetailsRequest
    {
        [DataMember]
        public PrimaryConfigType PrimaryConfigType { get; set; }

        [DataMember]
        public OutputConfigType OutputConfigType { get; set; }

        [DataMember]
        public uint DoorTime { get; set; }

        [DataMember]
        public uint AdaDoorTime { get; set; }
    }
}
