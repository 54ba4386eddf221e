/*
 * Screening attestation for a card holder at an institution: a boolean result, the ID of the
 * questionnaire answered, and the attestation date as a string whose format the contract does not
 * fix.
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts.Request {
    [DataContract]
    public class ScreeningQuestionRequest
    {
        [DataMember]
        public int CardHolderId { get; set; }

        [DataMember]
        public bool AttestationResult { get; set; }

        [DataMember]
        public int InstitutionId { get; set; }

        [DataMember]
        public string AttestationDate { get; set; }

        [DataMember]
        public int QuestionnaireID { get; set; }
    }
}
