using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    /// <summary>
    /// Class containing response.
    /// </summary>
    [DataContract]
    public class VideoMgmtResponse
    {
        /// <summary>
        /// List containing names.
        /// </summary>
        [DataMember]
        public List<string> Names { get; set; }
    }
}
