/*
 * Serializable key, value and description triple. All three are strings in auto-properties with no
 * defaults, so each stays null until assigned.
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    [DataContract]
    public class BleConfig
    {
        #region Properties       
        
        [DataMember]
        public string ConfigKey { get; set; }

        [DataMember]
        public string ConfigValue { get; set; }

        [DataMember]
        public string ConfigDescription { get; set; }        

        #endregion Properties
    }
}
