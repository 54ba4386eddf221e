/*
 * Request that carries a TempPin and a NewPin together as two serialized strings.
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    [DataContract]
    public class MyGaldarixPinRequest
    {
        [DataMember]
        public string TempPin { get; set; }

        [DataMember]
        public string NewPin { get; set; }
    }
}
