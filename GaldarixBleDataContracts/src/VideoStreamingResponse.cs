using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    /// <summary>
    /// Class containing response.
    /// </summary>
    [DataContract]
    public class VideoStreamingResponse
    {
        /// <summary>
        /// List containing hotspot data.
        /// </summary>
        [DataMember]
        public List<Hotspot> Hotspot { get; set; }
    }
}
