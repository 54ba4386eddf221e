/*
 * Serializable request holding a dialing code and a mobile number as separate strings, plus a flag
 * that marks a resend.
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    [DataContract]
    public class SendOTPRequest
    {
        #region Properties

        /// <summary>
        /// Both are kept as strings, so leading zeros or a plus sign survive as typed.
        /// </summary>
        private string _DialingCode;
        private string _MobileNumber;
        /// <summary>
        /// Defaults to false, so a request that leaves it unset reads as not a resend.
        /// </summary>
        private bool _ResendOtpFlag;        

        [DataMember]
        public string DialingCode
        {
            get { return this._DialingCode; }
            set { this._DialingCode = value; }
        }
        [DataMember]
        public string MobileNumber
        {
            get { return this._MobileNumber; }
            set { this._MobileNumber = value; }
        }
        [DataMember]
        public bool ResendOtpFlag
        {
            get { return this._ResendOtpFlag; }
            set { this._ResendOtpFlag = value; }
        }        
        #endregion Properties
    }
}
