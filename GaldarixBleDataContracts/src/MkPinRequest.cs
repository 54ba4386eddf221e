/*
 * Request carrying one serialized value, NewPin, and nothing else.
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    [DataContract]
    public class MkPinRequest
    {
        [DataMember]
        public string NewPin { get; set; }
    }
}
