/*
 * The shape of a push payload, serialized as a data contract named GCM. Each [DataMember] Name
 * sets the key on the wire, so Title maps to "title", while EnableLiveUpdates keeps its own
 * casing.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace quabeRa.Model
{
    [DataContract(Name = "GCM")]
    public class GCM
    {
        [DataMember(Name = "title")]
        public string Title { get; set; }

        [DataMember(Name = "alert")]
        public string Alert { get; set; }

        [DataMember(Name = "badge")]
        public int Badge { get; set; }

        [DataMember(Name = "sound")]
        public string Sound { get; set; }

        [DataMember(Name = "EnableLiveUpdates")]
        public int EnableLiveUpdates { get; set; }

        /// <summary>
        /// Extra key-value pairs; this stays null when the payload has no data member.
        /// </summary>
        [DataMember(Name = "data")]
        public Dictionary<string, string> Data { get; set; }
    }
}
