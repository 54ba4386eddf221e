/*
 * Carries the beacon list in one serializable member, which stays null when the payload omits it.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    [DataContract]
    public class BeaconDescriptionResponse
    {
        [DataMember]
        public List<Beacon> Beacons { get; set; }
    }
}
