/*
 * Two response contracts: PKOCResponse returns a public key string and an app version, and
 * GaldarixAlertRegistrationResponse returns a security token, a virtual card string, cardholder
 * details and an alert PIN.
 */
namespace Galdarix.Ble.DataContracts
{
    using System.Runtime.Serialization;

    [DataContractAttribute]
    public class PKOCResponse
    {
        [DataMemberAttribute]
        public string PublicKey { get; set; }

        [DataMemberAttribute]
        public string AppVersion { get; set; }
    }

    [DataContractAttribute]
    public class GaldarixAlertRegistrationResponse
    {
        [DataMemberAttribute]
        public string SecurityToken { get; set; }

        [DataMemberAttribute]
        public string VirtualCard { get; set; }

        [DataMemberAttribute]
        public CardholderDetails CardholderDetails { get; set; }

        [DataMemberAttribute]
        public string AlertPin { get; set; }
    }
}
