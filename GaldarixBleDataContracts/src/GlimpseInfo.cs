using System;
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    /// <summary>
    /// Class containing details.
    /// </summary>
    [DataContract]
    public class GlimpseInfo
    {
        /// <summary>
        /// Gets or sets start time.
        /// </summary>
        [DataMember]
        public DateTime StartTime { get; set; }

        /// <summary>
        /// Gets or sets end time.
        /// </summary>
        [DataMember]
        public DateTime EndTime { get; set; }

        /// <summary>
        /// Gets or sets user count.
        /// </summary>
        [DataMember]
        public int UserCount { get; set; }
    }
}
