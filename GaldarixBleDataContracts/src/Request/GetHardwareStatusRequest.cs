/*
 * Hardware status request for one hotspot, listing the Signal entries it concerns.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts.Request {
    [DataContract]
    public class GetHardwareStatusRequest
    {
        [DataMember]
        public List<Signal> SignalList { get; set; }

        [DataMember]
        public int HotspotId { get; set; }

    }
}
