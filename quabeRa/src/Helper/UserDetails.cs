/*
 * Serializable record of a user's first name, last name and profile image URL string.
 */
using System;
using System.Runtime.Serialization;

namespace quabeRa.Helper
{
    [Serializable]
    public class UserDetails
    {
        [DataMember]
        public string FirstName { get; set; }

        [DataMember]
        public string LastName { get; set; }

        [DataMember]
        public string ProfileImageUrl { get; set; }
    }
}
