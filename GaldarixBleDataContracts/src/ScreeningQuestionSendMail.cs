/*
 * Plain class, with no data contract attributes, holding a cardholder's screening attestation
 * result for an institution plus the subject, body and addresses of the related email.
 */
namespace Galdarix.Ble.DataContracts
{
    public class ScreeningQuestionSendMail
    {
        public int CardHolderId { get; set; }

        public bool AttestationResult { get; set; }

        public int InstitutionId { get; set; }

        /// <summary>
        /// Date kept as a string; no format is enforced here.
        /// </summary>
        public string AttestationDate { get; set; }

        public string CompanyName { get; set; }

        public string CardholderName { get; set; }

        public string EmailSubject { get; set; }

        public string EmailBody { get; set; }

        public string ToEmailId { get; set; }

        public string FromEmailId { get; set; }

        public string CcEmailId { get; set; }

        public string BccEmailId { get; set; }
    }
}
