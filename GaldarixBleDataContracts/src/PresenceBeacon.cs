/*
 * Describes one beacon with string fields only, even numeric-looking ones such as battery_level,
 * so nothing is parsed here. No DataMember sets a Name, so these snake_case property names are
 * written and matched exactly as spelled, and renaming one changes the format.
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    [DataContract]
    public class PresenceBeacon
    {
        [DataMember]
        public string factory_id { get; set; }
        [DataMember]
        public string id { get; set; }
        [DataMember]
        public string icon_url { get; set; }
        [DataMember]
        public string name { get; set; }
        [DataMember]
        public string owner { get; set; }
        [DataMember]
        public string config_id { get; set; }
        [DataMember]
        public string hardware { get; set; }
        [DataMember]
        public string visibility { get; set; }
        [DataMember]
        public string battery_level { get; set; }
    }
}
