/*
 * Wraps a single LocationStatus value as the response's only member.
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts.Response
{
    public class GetLocationStatusResponse
    {
        [DataMember]
        public LocationStatus LocationStatus { get; set; }
    }
}
