/*
 * Data contract naming a questionnaire module by integer ID and name.
 */
namespace Galdarix.Ble.DataContracts
{
    using System.Runtime.Serialization;

    [DataContractAttribute]
    public class QuestionnaireModule
    {
        [DataMemberAttribute]
        public int ModuleId { get; set; }

        [DataMemberAttribute]
        public string ModuleName { get; set; }
    }
}
