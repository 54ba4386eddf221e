/*
 * Change order request stating who asked for it, what it applies to, which door is involved, and
 * any notes.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts.Request {
    [DataContract]
    public class ChangeOrderRequest
    {
        [DataMember]
        public string RequestedBy { get; set; }

        [DataMember]
        public string AppliesTo { get; set; }

        /// <summary>
        /// Several change types can be listed at once, and each is serialized by its EnumMember
        /// text, such as "Panic Annunciator".
        /// </summary>
        [DataMember]
        public List<ChangeOrderType> ChangeOrderTypeList { get; set; }

        [DataMember]
        public string Door { get; set; }

        [DataMember]
        public string Notes { get; set; }
    }
}
