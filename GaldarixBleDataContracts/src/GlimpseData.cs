using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    /// <summary>
    /// Class containing details.
    /// </summary>
    [DataContract]
    public class GlimpseData
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GlimpseData"/> class.
        /// </summary>
        public GlimpseData()
        {
            // Starts empty so callers can add entries directly. Deserialization skips
            // constructors, so a received instance may still carry null when the list is absent
            // from the payload.
            this.GlimpseInfoList = new List<GlimpseInfo>();
        }

        /// <summary>
        /// Gets or sets glimpse info list.
        /// </summary>
        [DataMember]
        public List<GlimpseInfo> GlimpseInfoList { get; set; }

        /// <summary>
        /// Gets or sets object id.
        /// </summary>
        [DataMember]
        public int vObjectId { get; set; }
    }
}
