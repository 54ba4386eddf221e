/*
 * Shared serializable base for Hub and Module, holding identity, description, hardware type,
 * firmware version, diagnostic-mode fields and a UUID.
 */
using AldaTra.Entities.Enum;
using System;
using System.Runtime.Serialization;

namespace AldaTra.Entities
{
    /// <summary>
    /// Only members marked DataMember are serialized, here all eight; derived types add their own
    /// marked members on top.
    /// </summary>
    [DataContract]
    public class Location
    {
        #region Properties 
        [DataMember]
        public int ObjectID { get; set; }

        [DataMember]
        public string Designator { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public HardwareType HardwareType { get; set; }

        [DataMember]
        public Double FirmwareVersion { get; set; }

        [DataMember]
        public string DiagnosticModeDesig { get; set; }

        [DataMember]
        public int DiagnosticMode { get; set; }

        [DataMember]
        public string UUID { get; set; }

        #endregion
    }
}
