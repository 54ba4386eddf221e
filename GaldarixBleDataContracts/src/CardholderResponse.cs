/*
 * Returns CardID and ExternalNumber as strings, so leading zeros or letters survive the round
 * trip.
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    [DataContract]
    public class CardholderResponse
    {
        [DataMember]
        public string CardID { get; set; }
        [DataMember]
        public string ExternalNumber { get; set; }
    }
}
