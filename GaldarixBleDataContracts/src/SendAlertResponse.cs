/*
 * An empty data contract: it declares no data members to serialize.
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    [DataContract]
    public class SendAlertResponse
    {
        public SendAlertResponse()
        {
        }
    }
}
