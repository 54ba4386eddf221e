using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    /// <summary>
    /// Class containing response.
    /// </summary>
    [DataContract]
    public class UpdateAppVersionResponse
    {
        /// <summary>
        /// Gets or sets app details.
        /// </summary>
        [DataMember]
        public List<AppDetails> AppDetails { get; set; }
    }
}
