/*
 * Request carrying two separate registration ID strings, DeviceRegistrationID and
 * VOIPDeviceRegistrationID, each serialized on its own.
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    [DataContract]
    public class UpdateDeviceIdRequest
    {
        [DataMember]
        public string DeviceRegistrationID { get; set; }

        [DataMember]
        public string VOIPDeviceRegistrationID { get; set; }
    }
}
