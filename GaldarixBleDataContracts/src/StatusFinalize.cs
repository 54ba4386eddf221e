/*
 * Data contract closing out a hotspot's status: the hotspot, a diagnostic test status, trouble and
 * board communication strings, a reader communication flag, and total power as a string.
 */
namespace Galdarix.Ble.DataContracts
{
    using System.Runtime.Serialization;

    [DataContractAttribute]
    public class StatusFinalize
    {
        [DataMemberAttribute]
        public HotspotDetail HotspotDetail { get; set; }

        [DataMemberAttribute]
        public DiagnosticTestStatusType DiagnosticTestStatus { get; set; }

        [DataMemberAttribute]
        public string TroubleState { get; set; }

        [DataMemberAttribute]
        public string BoardCommunication { get; set; }

        [DataMemberAttribute]
        public bool ReaderCommunication { get; set; }

        [DataMemberAttribute]
        public string TotalPower { get; set; }
    }
}
