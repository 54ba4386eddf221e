/*
 * Holds one questionnaire's settings and texts. These are its id and version string, its list of
 * questions, flags for exemption, version change, subscription and the opt-in and opt-out states,
 * and the header, button and response texts for the agree and disagree paths. The class only
 * carries values; it compares no versions and sets no flag itself.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace quabeRa.Model
{
    [Serializable]
    public class QuestionnaireDetails
    {
        [DataMember]
        public int QuestionnaireID { get; set; }
        [DataMember]
        public bool ExemptQuestionnaire { get; set; }
        /// <summary>
        /// A string, so versions compare as text unless parsed first.
        /// </summary>
        [DataMember]
        public string VersionNumber { get; set; }
        /// <summary>
        /// Has no initializer, so it is null until assigned, not an empty list.
        /// </summary>
        [DataMember]
        public List<CovidQuestionnaire> CovidQuestionnaires { get; set; }
        [DataMember]
        public bool IsQuestionnaireVersionChanged { get; set; }
        [DataMember]
        public bool IsQuestionnaireSubscribed { get; set; }
        [DataMember]
        public string QuestionnaireHeaderText { get; set; }
        [DataMember]
        public string AgreeButtonText { get; set; }
        [DataMember]
        public string DisagreeButtonText { get; set; }
        [DataMember]
        public string AgreeResponseHeader { get; set; }
        [DataMember]
        public string DisagreeResponseHeader { get; set; }
        [DataMember]
        public string AgreeResponseText { get; set; }
        [DataMember]
        public string DisagreeResponseText { get; set; }
        [DataMember]
        public string ReposnseOKButtonText { get; set; }
        [DataMember]
        public string QuestionnaireRetakeButtonText { get; set; }
        public bool IsOptInQuestionnaireAccess { get; set; }
        public bool IsOptOutEmployeeQuestionnaire { get; set; }
        public bool IsOptOutVisitorQuestionnaire { get; set; }
        public string Header { get; set; }
    }    
}
