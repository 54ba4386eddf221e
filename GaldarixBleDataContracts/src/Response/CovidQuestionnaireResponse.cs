/*
 * Questionnaire returned to the app. It includes the ID and version, the questions, flags for
 * version change, subscription and exemption, a module list, and every header and button text
 * shown with the questionnaire.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts.Response {
    [DataContract]
    public class CovidQuestionnaireResponse
    {
        [DataMember]
        public int QuestionnaireID { get; set; }

        [DataMember]
        public string VersionNumber {get;set;}

        /// <summary>
        /// Each Question pairs a serial number, kept as a string, with the question text.
        /// </summary>
        [DataMember]
        public List<Question> Questions {get;set;}

        /// <summary>
        /// This flag and IsQuestionnaireSubscribed are both false unless set, so a missing value
        /// reads as unchanged and unsubscribed.
        /// </summary>
        [DataMember]
        public bool IsQuestionnaireVersionChanged { get; set; }

        [DataMember]
        public bool IsQuestionnaireSubscribed { get; set; }

        [DataMember]
        public List<QuestionnaireModule> QuestionnaireModuleList { get; set; }

        [DataMember]
        public string QuestionnaireHeader { get; set; }
        [DataMember]
        public string QuestionnaireAgreeButtonText { get; set; }
        [DataMember]
        public string QuestionnaireDisagreeButtonText { get; set; }
        [DataMember]
        public string AgreeResponseHeader { get; set; }
        [DataMember]
        public string DisagreeResponseHeader { get; set; }
        [DataMember]
        public string ResponseAgreeText { get; set; }
        [DataMember]
        public string ResponseDisagreeText { get; set; }
        [DataMember]
        public string ResponseOKButtonText { get; set; }
        [DataMember]
        public string QuestionnaireRetakeButtonText { get; set; }
        [DataMember]
        public string Header { get; set; }
        /// <summary>
        /// False unless set, so a reply that omits it reads as not exempt.
        /// </summary>
        [DataMember]
        public bool Exempt { get; set; }
    }

    /// <summary>
    /// One questionnaire entry; SerialNo is a string, so the labels need not be numeric.
    /// </summary>
    [DataContract]
    public class Question
    {
        [DataMember]
        public string SerialNo { get; set; }

        [DataMember]
        public string QuestionText { get; set; } 
    }
}
