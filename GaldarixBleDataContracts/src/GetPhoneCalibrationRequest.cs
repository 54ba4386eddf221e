/*
 * Holds two strings, an email identifier and a device model, each left null when absent from the
 * input.
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    [DataContract]
    public class GetPhoneCalibrationRequest
    {
        [DataMember]
        public string EmailId { get; set; }

        [DataMember]
        public string DeviceModel { get; set; }


    }
}
