using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    /// <summary>
    /// Class containing response.
    /// </summary>
    [DataContract]
    public class GlimpseResponse
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GlimpseResponse"/> class.
        /// </summary>
        public GlimpseResponse()
        {
            // Starts empty so code building this response can add items without a null check.
            // DataContractSerializer does not run constructors, so a deserialized instance can
            // still hold null here.
            this.GlimpseDataList = new List<GlimpseData>();
        }

        /// <summary>
        /// Gets or sets glimpse data list.
        /// </summary>
        [DataMember]
        public List<GlimpseData> GlimpseDataList { get; set; }
    }
}
