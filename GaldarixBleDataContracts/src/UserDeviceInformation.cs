/*
 * Data contract with a user's name, email and mobile number plus the inst and enterprise ids and
 * building numbers. Every property is a DataMember, so all of them serialize.
 */
using System.Runtime.Serialization;
using Galdarix.Ble.DataContracts;

namespace Galdarix.Ble.DataContracts
{
    [DataContract]
    public class UserDeviceInformation
    {
        [DataMember]
        public string FirstName
        {
            get;
            set;
        }

        [DataMember]
        public string LastName
        {
            get;
            set;
        }

        [DataMember]
        public string Email
        {
            get;
            set;
        }

        [DataMember]
        public string MobileNumber
        {
            get;
            set;
        }

        [DataMember]
        public int InstId
        {
            get;
            set;
        }

        [DataMember]
        public int EnterpriseId
        {
            get;
            set;
        }

        /// <summary>
        /// BuildingNumbers is a single string, not a list; the class puts no format on it.
        /// </summary>
        [DataMember]
        public string BuildingNumbers
        {
            get;
            set;
        }
    }
}
