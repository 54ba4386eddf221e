/*
 * Serializable beacon configuration whose property names are lowercase with underscores; since no
 * DataMember sets a Name, these names are used as the serialized member names as written.
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    [DataContract]
    public class GimbalConfiguration
    {
        [DataMember]
        public string name { get; set; }
        [DataMember]
        public string beacon_type { get; set; }
        [DataMember]
        public string transmission_power { get; set; }
        [DataMember]
        public string antenna_type { get; set; }
        [DataMember]
        public string proximity_uuid { get; set; }
        [DataMember]
        public string major { get; set; }
        [DataMember]
        public string minor { get; set; }
        /// <summary>
        /// Only id is numeric; all other fields, including major, minor and transmission power, are
        /// strings.
        /// </summary>
        [DataMember]
        public int id { get; set; }
        [DataMember]
        public string uid_namespace_id { get; set; }
        [DataMember]
        public string uid_instance_id { get; set; }
        [DataMember]
        public string transmit_uid_frequency { get; set; }
    }
}
