/*
 * Serializable floor record with an ID and a floor number plus a name and a description, all four
 * data members.
 */
using System.Runtime.Serialization;

namespace AldaTra.Entities
{
    [DataContract]
    public class FloorPlan
    {
        [DataMember]
        public int FloorplanID { get; set; }

        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string FloorDescription { get; set; }
        [DataMember]
        public int FloorNumber { get; set; }
    }

}
