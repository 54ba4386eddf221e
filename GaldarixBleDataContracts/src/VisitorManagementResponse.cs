/*
 * Data contract returning a single token string for visitor management.
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    [DataContractAttribute]
    public class VisitorManagementResponse
    {
        [DataMemberAttribute]
        public string Token { get; set; }
    }
}
