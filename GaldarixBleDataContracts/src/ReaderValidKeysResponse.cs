using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    /// <summary>
    /// Class containing list.
    /// </summary>
    [DataContract]
    public class ReaderValidKeysResponse
    {
        /// <summary>
        /// Gets or sets reader valid key list.
        /// </summary>
        [DataMember]
        public List<ReaderValidKeys> ReaderValidKeysList { get; set; }
    }
}
