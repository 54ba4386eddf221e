/*
 * Serializable pair of an email ID and a PIN, both carried as strings.
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    [DataContract]
    public class MyGaldarixUser
    {
        #region Properties

        [DataMember]
        public string EmailId { get; set; }
        [DataMember]
        public string Pin { get; set; }

        #endregion
    }
}
