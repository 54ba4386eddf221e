/*
 * Serializable request carrying a user name, an email, a mobile number and a string-to-string map
 * of device details.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    [DataContract]
    public class DeviceInfoRequest
    {
        #region Properties

        /// <summary>
        /// Backs the UserName property, which is what gets serialized; the field's own name is not
        /// part of the contract.
        /// </summary>
        private string _OTP;
        private string _Email;
        private string _MobileNumber;
        /// <summary>
        /// Not initialized here, so DeviceInfo is null until a dictionary is assigned. As with any
        /// Dictionary, each key appears only once.
        /// </summary>
        private Dictionary<string, string> _DeviceInfo;

        [DataMember]
        public string UserName
        {
            get { return this._OTP; }
            set { this._OTP = value; }
        }
        [DataMember]
        public string EmailId
        {
            get { return this._Email; }
            set { this._Email = value; }
        }
        [DataMember]
        public string MobileNumber
        {
            get { return this._MobileNumber; }
            set { this._MobileNumber = value; }
        }
        [DataMember]
        public Dictionary<string, string> DeviceInfo
        {
            get { return this._DeviceInfo; }
            set { this._DeviceInfo = value; }
        }        
        #endregion Properties
    }
}
