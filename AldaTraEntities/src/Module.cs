/*
 * Adds two door-time integers and two configuration enum settings to the shared Location fields;
 * all four are serialized data members.
 */
using AldaTra.Entities.Enum;
using System.Runtime.Serialization;
 
namespace AldaTra.Entities
{
    [DataContract]
    public class Module : Location
    {
        [DataMember]
        public int DoorTime { set; get; }

        [DataMember]
        public int AdaDoorTime { set; get; }

        [DataMember]
        public PrimaryConfigType PrimaryConfig { set; get; }

        [DataMember]
        public OutputConfigType OutputConfig { set; get; }
    }
}
