/*
 * Serializable pair of an integer attribute ID and its value, with the value carried as a string.
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    [DataContract]
    public class DeviceAttribute
    {
        #region Properties

        [DataMember]
        public int AttributeID { get; set; }
        [DataMember]
        public string AttributeValue { get; set; }
        #endregion Properties
    }
}
