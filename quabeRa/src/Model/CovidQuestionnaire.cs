/*
 * Two data holders: one question with its serial number and text, and one module with an integer
 * id and a name.
 */
using System;
using System.Runtime.Serialization;

namespace quabeRa.Model
{
    [Serializable]
    public class CovidQuestionnaire
    {
        [DataMember]
        public string SerialNo { get; set; }
        [DataMember]
        public string QuestionText { get; set; }
    }
    [Serializable]
    public class CovidQuestionnaireModule
    {
        [DataMember]
        public int ModuleId { get; set; }
        [DataMember]
        public string ModuleName { get; set; }
    }
}
