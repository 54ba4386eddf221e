/*
 * Serializable configuration entry pairing an integer property ID with a string value, so every
 * setting travels as text.
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    [DataContract]
    public class EnterpriseConfiguration
    {
        #region Properties

        [DataMember]
        public int PropertyId { get; set; }
        [DataMember]
        public string PropertyValue { get; set; }

        #endregion Properties
    }
}
