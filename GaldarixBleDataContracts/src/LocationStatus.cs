namespace Galdarix.Ble.DataContracts
{
    using System.Runtime.Serialization;
    /// <summary>
    /// HotspotDetail has no DataMember, so DataContractSerializer never writes it.
    /// </summary>
    [DataContractAttribute]
    public class LocationStatus
    {
        public HotspotDetail HotspotDetail { get; set; }
    }
}
