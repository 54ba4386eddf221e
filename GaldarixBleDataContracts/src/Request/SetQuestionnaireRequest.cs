/*
 * Submits a questionnaire response: the questionnaire ID and the version string it answers, plus a
 * single boolean response flag.
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts.Request
{
    [DataContract]
    public class SetQuestionnaireRequest
    {

        [DataMember]
        public int QuestionnaireID{get;set;}

        [DataMember]
        public string VersionNumber {get;set;}

        [DataMember]
        public bool QuestionnaireResponseFlag { get; set; }
    }


}
