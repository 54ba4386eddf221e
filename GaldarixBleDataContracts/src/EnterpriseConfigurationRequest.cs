/*
 * Sets one property for an enterprise by integer identifiers, with the value always carried as a
 * string so any type must be sent as text.
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    [DataContract]
    public class EnterpriseConfigurationRequest
    {
        [DataMember]
        public int EnterpriseId { get; set; }

        [DataMember]
        public int PropertyId { get; set; }

        [DataMember]
        public string PropertyValue { get; set; }
    }
}
