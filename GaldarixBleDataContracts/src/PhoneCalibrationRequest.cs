/*
 * Holds three integers, a model identifier, an attribute identifier and that attribute's value,
 * each defaulting to 0 when omitted.
 */
using System;
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    [DataContract]
    public class PhoneCalibrationRequest
    {
        [DataMember]
        public int ModelId { get; set; }

        [DataMember]
        public int Attribute { get; set; }

        [DataMember]
        public int AttributeValue { get; set; }

    }
}
