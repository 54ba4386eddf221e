/*
 * One named status signal with its status type, signal type and last state change time; LockPower
 * extends it, and hub and module status use it.
 */
namespace Galdarix.Ble.DataContracts
{
    using System;
    using System.Runtime.Serialization;
    [DataContractAttribute]
    public class Signal
    {
        [DataMemberAttribute]
        public string Name { get; set; }

        [DataMemberAttribute]
        public string Description { get; set; }

        [DataMemberAttribute]
        public StatusType StatusType { get; set; }

        [DataMemberAttribute]
        public SignalType SignalType { get; set; }

        /// <summary>
        /// Non-nullable, so an unset value reads as DateTime.MinValue.
        /// </summary>
        [DataMemberAttribute]
        public DateTime LastStateChangeDate { get; set; }
    }
}
