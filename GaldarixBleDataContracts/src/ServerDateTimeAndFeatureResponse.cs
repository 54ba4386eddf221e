/*
 * Response carrying the server's date and time as a string together with the feature flags list.
 */
namespace Galdarix.Ble.DataContracts
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    public class ServerDateTimeAndFeatureResponse
    {
        [DataMemberAttribute]
        public List<Feature> Features { get; set; }

        [DataMemberAttribute]
        public string ServerDateTime { get; set; }
    }
}
