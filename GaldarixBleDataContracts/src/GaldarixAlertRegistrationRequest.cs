/*
 * Data contract a device sends to register for alerts, describing the device and app build and
 * carrying the cardholder GUID, an alert registration ID, and a nonce with a digital signature.
 */
namespace Galdarix.Ble.DataContracts
{
    using System.Runtime.Serialization;

    [DataContractAttribute]
    public class GaldarixAlertRegistrationRequest
    {
        [DataMemberAttribute]
        public string DeviceModel { get; set; }

        [DataMemberAttribute]
        public string DeviceBuildId { get; set; }

        [DataMemberAttribute]
        public string DeviceManufacturer { get; set; }

        [DataMemberAttribute]
        public string DeviceOS { get; set; }

        [DataMemberAttribute]
        public bool IsAppStoreBuild { get; set; }

        [DataMemberAttribute]
        public string CardholderGuid { get; set; }

        [DataMemberAttribute]
        public string DeviceRegistrationIDForAlert { get; set; }

        /// <summary>
        /// Nonce and signature are plain strings; this contract does no verification.
        /// </summary>
        [DataMemberAttribute]
        public string Nonce { get; set; }

        [DataMemberAttribute]
        public string DigitalSignature { get; set; }

        [DataMemberAttribute]
        public string GaldarixAlertAppVersion { get; set; }
    }
}
