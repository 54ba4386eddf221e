/*
 * Status snapshot for a door module that adds lock power, relay, door, egress, alarm, siren and
 * tamper signals and two power readings to all the HotspotDetail and Module members. LockIntent is
 * the only plain bool; every other member here is a reference and stays null unless set.
 * DataContractSerializer writes the base members first, then these alphabetically.
 */
namespace Galdarix.Ble.DataContracts
{
    using System.Runtime.Serialization;
    [DataContractAttribute]
    public class ModuleStatus : Module
    {

        /// <summary>
        /// LockPower is a Signal subtype, so it carries the Signal fields plus a voltage type.
        /// </summary>
        [DataMemberAttribute]
        public LockPower LockPower { get; set; }

        [DataMemberAttribute]
        public Signal Relay1 { get; set; }

        [DataMemberAttribute]
        public Signal Relay2 { get; set; }

        [DataMemberAttribute]
        public bool LockIntent { get; set; }

        [DataMemberAttribute]
        public Signal DoorPosition { get; set; }

        [DataMemberAttribute]
        public Signal RequestExit { get; set; }

        [DataMemberAttribute]
        public Signal ExitButton { get; set; }

        [DataMemberAttribute]
        public Signal RemoteRelease { get; set; }

        [DataMemberAttribute]
        public Signal DelayedEgress { get; set; }

        [DataMemberAttribute]
        public Signal NoisyProp { get; set; }

        /// <summary>
        /// The enabled states for noisy prop and siren are separate signals from the conditions
        /// themselves.
        /// </summary>
        [DataMemberAttribute]
        public Signal NoisyPropEnabled { get; set; }

        [DataMemberAttribute]
        public Signal Siren { get; set; }

        [DataMemberAttribute]
        public Signal SirenEnabled { get; set; }

        [DataMemberAttribute]
        public Signal Alarm { get; set; }

        [DataMemberAttribute]
        public Signal Arm { get; set; }

        [DataMemberAttribute]
        public Signal Tamper { get; set; }

        [DataMemberAttribute]
        public Signal FireUnlock { get; set; }

        [DataMemberAttribute]
        public Signal RemoteReleaseDisabled { get; set; }

        /// <summary>
        /// Power pairs a float value with a color indicator rather than the state fields of Signal.
        /// </summary>
        [DataMemberAttribute]
        public Power BusInputVoltage { get; set; }

        [DataMemberAttribute]
        public Power ModulePower { get; set; }
    }
}
