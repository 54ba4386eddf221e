/*
 * Reports assigned and applied configurations with a factory identifier and a success flag; the
 * identifier is spelled factoryId here, not factory_id as in PresenceBeacon.
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    [DataContract]
    public class PresenceBeaconConfig
    {
        [DataMember]
        public string assigned_configuration { get; set; }
        [DataMember]
        public string applied_configuration { get; set; }
        [DataMember]
        public string factoryId { get; set; }
        /// <summary>
        /// False when the flag is absent, so a missing value reads the same as an explicit false.
        /// </summary>
        [DataMember]
        public bool IsSuccessful { get; set; }
    }
}
