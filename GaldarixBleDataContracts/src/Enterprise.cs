/*
 * Serializable enterprise reference holding only its integer ID and its name, both exposed as data
 * members.
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    [DataContract]
    public class Enterprise
    {
        #region Properties

        [DataMember]
        public int EnterpriseID { get; set; }
        [DataMember]
        public string EnterpriseName { get; set; }
        #endregion Properties
    }
}
