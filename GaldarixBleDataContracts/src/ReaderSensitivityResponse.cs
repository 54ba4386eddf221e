using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    /// <summary>
    /// Class containing list.
    /// </summary>
    [DataContract]
    public class ReaderSensitivityResponse
    {
        /// <summary>
        /// Gets or sets reader sensitivity.
        /// </summary>
        [DataMember]
        public List<ReaderSensitivity> ReaderSensitivity { get; set; }
    }
}
