/*
 * A Location that also carries a serialized HubType enum value.
 */
using AldaTra.Entities.Enum;
using System.Runtime.Serialization;


namespace AldaTra.Entities
{
    [DataContract]
    public class Hub : Location
    {
        [DataMember]
        public HubType HubType { get; set; }
        
    }
}
