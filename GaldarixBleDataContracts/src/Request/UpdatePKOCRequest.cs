/*
 * Updates a device's PKOC and NFC PKOC strings along with its maker and model; IsPassExist flags
 * whether a pass already exists.
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts.Request
{
    [DataContract]
    public class UpdatePKOCRequest
    {
        [DataMember]
        public string PKOC { get; set; }
        [DataMember]
        public string NFCPKOC { get; set; }
        [DataMember]
        public bool IsPassExist { get; set; }
        [DataMember]
        public string DeviceManufacturer { get; set; }
        [DataMember]
        public string DeviceModel { get; set; }
    }
}
