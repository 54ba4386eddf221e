/*
 * Pairs a Guid emergency identifier with an image name; an omitted identifier deserializes as
 * Guid.Empty.
 */
using System;
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    [DataContract]
    public class EmergencyImageRequest
    {
        [DataMember]
        public Guid EmergencyId { get; set; }

        [DataMember]
        public String ImageName { get; set; }

    }
}
