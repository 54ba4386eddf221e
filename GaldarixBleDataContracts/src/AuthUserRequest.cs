/*
 * Carries an email address and a password as a serializable data contract. Both are plain strings
 * with no checks, so null or empty values pass through unchanged.
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    [DataContract]
    public class AuthUserRequest
    {
        private string _EmailId;
        private string _Password;
        [DataMember]
        public string EmailId
        {
            get { return this._EmailId; }
            set { this._EmailId = value; }
        }
        [DataMember]
        public string Password
        {
            get { return this._Password; }
            set { this._Password = value; }
        }        
    }
}
