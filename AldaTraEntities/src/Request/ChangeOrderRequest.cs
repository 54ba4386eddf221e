/*
 * Request body for a change order: who asked for it, what it applies to, the door, free notes, and
 * a list of ChangeOrderType values serialized under their display text.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
namespace AldaTra.Entities.Request {
    [DataContract]
    public class ChangeOrderRequest {
        [DataMember]
        public string RequestedBy { get; set; }
        [DataMember]
        public string AppliesTo { get; set; }
        [DataMember]
        public List<ChangeOrderType> ChangeOrderTypeList { get; set; }
        [DataMember]
        public string Door { get; set; }
        [DataMember]
        public string Notes { get; set; }
    }
}
