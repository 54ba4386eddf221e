/*
 * Data contract holding an enterprise ID with two GUID values, both stored as strings.
 */
namespace Galdarix.Ble.DataContracts
{
    using System.Runtime.Serialization;
    [DataContractAttribute]
    public class EncryptionGuid
    {
        /// <summary>
        /// The lowercase i is kept as the serialized element name, since no DataMember Name is
        /// given.
        /// </summary>
        [DataMemberAttribute]
        public int Enterpriseid { get; set; }
        [DataMemberAttribute]
        public string SourceGuid { get; set; }
        [DataMemberAttribute]
        public string ObfuscatedGuid { get; set; }
    }
}
