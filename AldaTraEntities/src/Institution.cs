/*
 * Serializable pair of a company ID and name, used in CheckedInBuilding.Institutions.
 */
using System.Runtime.Serialization;

namespace AldaTra.Entities
{
    [DataContract]
    public class Institution
    {
        [DataMember]
        public int CompanyID { get; set; }

        [DataMember]
        public string CompanyName { get; set; }
    }
}
