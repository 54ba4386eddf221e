/*
 * Carries a single enterprise ID as its only data member.
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts.Request
{
    [DataContract]
    public class TestUserGroupOperationsRequest
    {
        [DataMember]
        public int EnterpriseID { get; set; }
    }
}
