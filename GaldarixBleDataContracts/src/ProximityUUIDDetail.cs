/*
 * Data contract pairing an integer RID with a proximity UUID held as a string.
 */
namespace Galdarix.Ble.DataContracts
{
    using System.Runtime.Serialization;
    [DataContractAttribute]
    public class ProximityUUIDDetail
    {
        [DataMemberAttribute]
        public int RID { get; set; }

        [DataMemberAttribute]
        public string ProximityUUID { get; set; }
    }
}
