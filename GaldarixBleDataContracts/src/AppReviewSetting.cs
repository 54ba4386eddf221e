/*
 * Serializable pair of integer settings, a flag and a frequency, carried as a data contract.
 */
namespace Galdarix.Ble.DataContracts
{
    using System.Runtime.Serialization;
    [DataContractAttribute]
    public class AppReviewSetting
    {
        [DataMemberAttribute]
        public int Flag { get; set; }

        [DataMemberAttribute]
        public int Frequency { get; set; }
    }
}
