/*
 * Pairs a Location with its finalize diagnostics: a DiagnosticTestStatusType, a trouble state,
 * board communication and total power as strings, and reader communication as a bool.
 */
using System.Runtime.Serialization;
using AldaTra.Entities.Enum;
namespace AldaTra.Entities {
    [DataContract]
    public class StatusFinalize {

        [DataMember]
        public Location Location { get; set; }
        [DataMember]
        public DiagnosticTestStatusType DiagnosticTestStatus { get; set; }
        [DataMember]
        public string TroubleState { get; set; }
        [DataMember]
        public string BoardCommunication { get; set; }
        [DataMember]
        public bool ReaderCommunication { get; set; }
        [DataMember]
        public string TotalPower { get; set; }
    }
}
