/*
 * Holds the Signal list that HubStatus.LinkSignals searches; it has no DataMember, so it isn't
 * serialized.
 */
using System.Collections.Generic;

namespace AldaTra.Entities
{
    [System.Runtime.Serialization.DataContract]
    public class LocationStatus
    {
        public List<Signal> Signals { get; set; } = new List<Signal>();
    }
}
