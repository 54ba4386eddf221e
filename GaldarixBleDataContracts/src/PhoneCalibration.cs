/*
 * Serializable calibration entry tying a device manufacturer, model and model ID to an attribute
 * and its value.
 */
using System;
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    [DataContract]
    public class PhoneCalibration
    {
        #region Properties
        [DataMember]
        public String DeviceManufacturer { get; set; }
        /// <summary>
        /// Unlike DeviceAttribute, both attribute and value are ints here.
        /// </summary>
        [DataMember]
        public int Attribute { get; set; }
        [DataMember]
        public int AttributeValue { get; set; }
        [DataMember]
        public String DeviceModel { get; set; }
        [DataMember]
        public int ModelId { get; set; }
        #endregion Properties
    }
}
