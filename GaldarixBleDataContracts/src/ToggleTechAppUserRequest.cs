/*
 * Request naming one cardholder by integer ID, with a bool flag, IsEnable, alongside it.
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    [DataContract]
    public class ToggleTechAppUserRequest
    {
        [DataMember]
        public int CardholderId { get; set; }

        [DataMember]
        public bool IsEnable { get; set; }
    }
}
