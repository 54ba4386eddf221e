/*
 * Request carrying a list of UserPreferences entries as its only serialized member.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    [DataContract]
    public class SetPreferencesRequest
    {
        [DataMember]
        public List<UserPreferences> UserPreferences { get; set; }
    }
}
