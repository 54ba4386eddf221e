/*
 * Serializable institution reference holding an integer company ID and a company name as data
 * members.
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    [DataContract]
    public class Institution
    {
        #region Properties

        [DataMember]
        public int CompanyID { get; set; }
        [DataMember]
        public string CompanyName { get; set; }
        #endregion Properties
    }
}
