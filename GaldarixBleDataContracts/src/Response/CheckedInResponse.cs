/*
 * Adds a list of building number strings to the members inherited from ResponseBase.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts.Response {
    [DataContract]
    public class CheckedInResponse : ResponseBase
    {
        [DataMember]
        public List<string> BuildingNumbers { get; set; }
    }
}
