/*
 * Holds one named preference as a short identifier and a short value, so both must fit in -32768
 * through 32767.
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    [DataContract]
    public class Prefernces
    {
        [DataMember]
        public short PreferenceID { get; set; }
        [DataMember]
        public string PreferenceName { get; set; }
        [DataMember]
        public short PrefernceValue { get; set; }
    }
}
