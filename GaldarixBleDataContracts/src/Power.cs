/*
 * Float value with a color indicator, used for module voltage and power readings.
 */
namespace Galdarix.Ble.DataContracts
{
    using System.Runtime.Serialization;
    [DataContractAttribute]
    public class Power
    {
        [DataMemberAttribute]
        public float Value { get; set; }

        [DataMemberAttribute]
        public ColorType Indicator { get; set; } 
    }
}
