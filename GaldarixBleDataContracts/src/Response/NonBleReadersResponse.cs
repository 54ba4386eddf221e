/*
 * Pairs reader details, using the same ReaderDetails shape as the authorized-readers reply, with
 * building locations; nothing here links entries of one list to the other.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts.Response
{
    [DataContract]
   public class NonBleReadersResponse
    {
        [DataMember]
        public List<ReaderDetails> ReaderDetailsList { get; set; }

        [DataMember]
        public List<BuildingLocation> BuildingLocationList { get; set; }
    }
}
