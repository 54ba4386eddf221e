/*
 * Reports a hotspot's diagnostic test status and QR code; an unset status serializes as None, the
 * enum's zero value.
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts.Request
{
    [DataContract]
    public class UpdateLocationOperationRequest
    {
        [DataMember]
        public int HotspotId { get; set; }

        [DataMember]
        public DiagnosticTestStatusType DiagnosticTestStatus { get; set; }

        [DataMember]
        public string QRCode { get; set; }
    }
}
