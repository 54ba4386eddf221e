/*
 * Request with separate iOS and Android version strings; either may be left null.
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    [DataContract]
    public class UpdateAppVersionRequest
    {
        [DataMember]
        public string IOSAppVersion { get; set; }
        
        [DataMember]
        public string AndroidAppVersion { get; set; }
    }
}
