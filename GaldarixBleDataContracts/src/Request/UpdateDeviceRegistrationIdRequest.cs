/*
 * Carries one string, the device registration ID used for alerts.
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts.Request
{
    [DataContract]
    public class UpdateDeviceRegistrationIdRequest
    {
        [DataMember]
        public string DeviceRegistrationIDForAlert { get; set; }
    }
}
