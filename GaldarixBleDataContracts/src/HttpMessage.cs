/*
 * Serializable wrapper carrying a single string message as its only data member.
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    [DataContract]
    public class HttpMessage
    {
        [DataMember]
        public string Message { get; set; }
    }
}
