using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    /// <summary>
    /// Class containing response.
    /// </summary>
    [DataContract]
    public class GetPreferencesResponse
    {
        /// <summary>
        /// List containing details.
        /// </summary>
        [DataMember]
        public List<UserPreferences> UserPreferences { get; set; }
    }
}
