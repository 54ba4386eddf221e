/*
 * Response pairing a list of AllegionLockTour entries with one TempKey string; both are serialized
 * members, and either may be null.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts.Response
{
    [DataContract]
    public class AllegionLockTourResponse
    {
        [DataMember]
        public List<AllegionLockTour> AllegionLockTourList { get; set; }

        [DataMember]
        public string TempKey { get; set; }
    }
}
