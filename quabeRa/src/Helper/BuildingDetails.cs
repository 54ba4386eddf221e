/*
 * Serializable record tying a building, with its id, number and address, to its institution id and
 * name, its enterprise name and a credential source GUID kept as a string. The properties carry
 * DataMember attributes.
 */
using System;
using System.Runtime.Serialization;

namespace quabeRa.Helper
{
    [Serializable]
    public class BuildingDetails
    {
        [DataMember]
        public string CredentialSourceGuid { get; set; }
        [DataMember]
        public int InstitutionId { get; set; }
        [DataMember]
        public string InstitutionName { get; set; }
        [DataMember]
        public string EnterpriseName { get; set; }
        [DataMember]
        public int BuildingId { get; set; }
        [DataMember]
        public string BuildingAddress { get; set; }
        [DataMember]
        public string BuildingNumber { get; set; }
    }
}
