/*
 * Data contract tying a building and an institution to one subscribed module, with the module's
 * ID, name, flag integer and display text.
 */
namespace Galdarix.Ble.DataContracts
{
    using System.Runtime.Serialization;

    [DataContractAttribute]
    public class InstitutionSubscription
    {
        [DataMemberAttribute]
        public int BuildingId { get; set; }

        [DataMemberAttribute]
        public int InstId { get; set; }

        [DataMemberAttribute]
        public int ModuleId { get; set; }

        [DataMemberAttribute]
        public string ModuleName { get; set; }

        /// <summary>
        /// Raw int; no bits are defined for it in this contract.
        /// </summary>
        [DataMemberAttribute]
        public int ModuleFlag { get; set; }

        [DataMemberAttribute]
        public string DisplayText { get; set; }
    }
}
