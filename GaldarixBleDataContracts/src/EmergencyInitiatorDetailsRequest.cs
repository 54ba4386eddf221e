/*
 * Carries a single Guid emergency identifier, which is Guid.Empty when missing from the input.
 */
using System;
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    [DataContract]
    public class EmergencyInitiatorDetailsRequest
    {
        [DataMember]
        public Guid EmergencyId { get; set; }
    }
}
