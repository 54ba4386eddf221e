/*
 * Carries one HotspotDetail under the property name LocationDetails.
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts.Response
{
    [DataContract]
    public class ModuleDetailsresponse
    {
        [DataMember]
        public HotspotDetail LocationDetails { get; set; }
    }
}
