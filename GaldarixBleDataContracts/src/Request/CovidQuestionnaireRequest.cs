/*
 * Identifies a questionnaire by its numeric ID and by a version number kept as a string.
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts.Request {
    [DataContract]
    public class CovidQuestionnaireRequest
    {
        [DataMember]
        public int QuestionnaireID{get;set;}

        [DataMember]
        public string VersionNumber {get;set;}
    }
}
