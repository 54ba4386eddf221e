/*
 * Status snapshot for a hub that adds twelve Signal readings for power, tamper, fire and bus
 * communication to all the HotspotDetail and Hub members. DataContractSerializer writes the
 * base-class members first, then these in alphabetical order, since no Order is set.
 */
namespace Galdarix.Ble.DataContracts
{
    using System.Runtime.Serialization;
    [DataContractAttribute]
    public class HubStatus : Hub
    {
        /// <summary>
        /// Each Signal is a reference and stays null when that reading is not set.
        /// </summary>
        [DataMemberAttribute]
        public Signal ACFailure { get; set; }

        [DataMemberAttribute]
        public Signal BusPower { get; set; }

        [DataMemberAttribute]
        public Signal HubTamperTMP1 { get; set; }

        [DataMemberAttribute]
        public Signal FireMaster { get; set; }

        [DataMemberAttribute]
        public Signal HubBusCommunication { get; set; }

        [DataMemberAttribute]
        public Signal BUSACommunication { get; set; }

        [DataMemberAttribute]
        public Signal BusV { get; set; }

        [DataMemberAttribute]
        public Signal BatteryPresent { get; set; }

        [DataMemberAttribute]
        public Signal ExternalTamperTMP2 { get; set; }

        [DataMemberAttribute]
        public Signal FireBusA { get; set; }

        [DataMemberAttribute]
        public Signal FireBusB { get; set; }

        [DataMemberAttribute]
        public Signal BusBCommunication { get; set; }
    }
}
