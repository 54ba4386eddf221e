/*
 * Signal reading that also carries a voltage type, used by ModuleStatus.
 */
namespace Galdarix.Ble.DataContracts
{
    using System.Runtime.Serialization;
    [DataContractAttribute]
    public class LockPower : Signal
    {
        [DataMemberAttribute]
        public VoltType Volt { get; set; }
    }
}
