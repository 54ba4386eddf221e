/*
 * Internal contract that holds visitor IDs as one string, not as a list.
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts.Request
{
    [DataContract]
    internal class DeleteVisitorsRequest
    {
        [DataMember]
        public string VisitorsIds { get; set; }
    }
}
