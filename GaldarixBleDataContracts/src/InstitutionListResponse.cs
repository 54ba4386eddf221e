using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    /// <summary>
    /// Class containing list.
    /// </summary>
    [DataContract]
    public class InstitutionListResponse
    {
        /// <summary>
        /// Gets or sets institution list.
        /// </summary>
        [DataMember]
        public List<Institution> InstitutionList { get; set; }
    }
}
