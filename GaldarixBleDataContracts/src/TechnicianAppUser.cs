/*
 * Data contract describing a technician app user by cardholder id, email and name, with separate
 * flags for technician and power app access.
 */
using System.Runtime.Serialization;
using Galdarix.Ble.DataContracts;

namespace Galdarix.Ble.DataContracts
{
    [DataContract]
    public class TechnicianAppUser
    {
        [DataMember]
        public int CardholderId { get; set; }

        [DataMember]
        public bool IsTechnAppEnabled { get; set; }

        [DataMember]
        public string EmailId { get; set; }

        [DataMember]
        public string FirstName { get; set; }

        [DataMember]
        public string LastName { get; set; }

        [DataMember]
        public bool IsPowerAppEnabled { get; set; }

        /// <summary>
        /// UserType has no DataMember attribute, so data-contract serialization skips it.
        /// </summary>
        public int UserType { get; set; }
    }
}
