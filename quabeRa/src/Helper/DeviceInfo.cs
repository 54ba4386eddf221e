/*
 * Data-contract record of the device model, build id, manufacturer, app version and web API
 * version, all kept as strings.
 */
using System;
using System.Runtime.Serialization;

namespace quabeRa.Helper
{
    [Serializable]
    [DataContract]
    public class DeviceInfo
    {
        [DataMember]
        public string Model { get; set; }

        [DataMember]
        public string BuildId { get; set; }

        [DataMember]
        public string Manufacturer { get; set; }

        [DataMember]
        public string AppVersion { get; set; }

        [DataMember]
        public string WebApiVersion { get; set; }
    }
}
