/*
 * Serializable request that names a user by email and mobile number, plus a flag asking whether a
 * token is required.
 */
using System.Runtime.Serialization;

namespace  Galdarix.Ble.DataContracts
{
    [DataContract]
    public class GenerateTempPinRequest
    {
        #region Properties

        private string _Email;
        private string _MobileNumber;
        /// <summary>
        /// Defaults to false, so a request that never sets it does not ask for a token.
        /// </summary>
        private bool _IsTokenRequired;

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
        public bool IsTokenRequired
        {
            get { return this._IsTokenRequired; }
            set { this._IsTokenRequired = value; }
        }        
        #endregion Properties
    }
}
