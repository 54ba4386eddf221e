using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    /// <summary>
    /// Class containing list.
    /// </summary>
    [DataContract]
    public class ReaderTypeResponse
    {
        /// <summary>
        /// Gets or sets reader type.
        /// </summary>
        [DataMember]
        public Dictionary<int, string> ReaderType { get; set; }

        /// <summary>
        /// Gets or sets mode of operation.
        /// </summary>
        [DataMember]
        public Dictionary<int, string> ModeOfOperation { get; set; }
    }
}
