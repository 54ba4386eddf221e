/*
 * Data contract tying one building to its institution and enterprise, with a credential source
 * identifier kept as a string.
 */
namespace Galdarix.Ble.DataContracts
{
    using System.Runtime.Serialization;
    [DataContractAttribute]
    public class BuildingDetails
    {
        [DataMemberAttribute]
        public string CredentialSourceGuid { get; set; }
        [DataMemberAttribute]
        public int InstitutionId { get; set; }
        [DataMemberAttribute]
        public string InstitutionName { get; set; }
        [DataMemberAttribute]
        public string EnterpriseName { get; set; }
        /// <summary>
        /// BuildingId is the numeric key, and BuildingNumber below is a separate string label.
        /// </summary>
        [DataMemberAttribute]
        public int BuildingId { get; set; }
        [DataMemberAttribute]
        public string BuildingAddress { get; set; }
        [DataMemberAttribute]
        public string BuildingNumber { get; set; }
    }
}
