/*
 * Serializable request holding a last-update marker plus details about the calling app and device:
 * app and web API versions, device model, OS and manufacturer, and two flags. Every property is a
 * [DataMember] that stores and returns its value without parsing or validation, so the string
 * fields keep whatever format the caller used.
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    [DataContract]
    public class AuthorizedReadersRequest
    {
        /// <summary>
        /// Kept as a string, not a DateTime, so its text is sent as given and this class does no
        /// date parsing or time-zone conversion.
        /// </summary>
        private string _LastUpdateDateTime;
        private string _AppVersion;
        private string _WebApiVersion;
        /// <summary>
        /// Both bool fields are false until set, so an unset flag cannot be told apart from an
        /// explicit false.
        /// </summary>
        private bool _IsAppUpdated;
        private string _DeviceModel;
        private string _DeviceOS;
        private string _DeviceManufacturer;
        private bool _IsAuthorizer;
        private string _PKOC;
        [DataMember]
        public string LastUpdateDateTime
        {
            get { return this._LastUpdateDateTime; }
            set { this._LastUpdateDateTime = value; }
        }
        [DataMember]
        public string AppVersion
        {
            get { return this._AppVersion; }
            set { this._AppVersion = value; }
        }
        [DataMember]
        public string WebApiVersion
        {
            get { return this._WebApiVersion; }
            set { this._WebApiVersion = value; }
        }        
        [DataMember]
        public bool IsAppUpdated
        {
            get { return this._IsAppUpdated; }
            set { this._IsAppUpdated = value; }
        }
        [DataMember]
        public string DeviceModel
        {
            get { return this._DeviceModel; }
            set { this._DeviceModel = value; }
        }
        [DataMember]
        public string DeviceOS
        {
            get { return this._DeviceOS; }
            set { this._DeviceOS = value; }
        }
        [DataMember]
        public string DeviceManufacturer
        {
            get { return this._DeviceManufacturer; }
            set { this._DeviceManufacturer = value; }
        }
        [DataMember]
        public bool IsAuthorizer
        {
            get { return this._IsAuthorizer; }
            set { this._IsAuthorizer = value; }
        }
        /// <summary>
        /// The phone's public key (uppercase hex), or null when it need not be sent.
        /// </summary>
        [DataMember]
        public string PKOC
        {
            get { return this._PKOC; }
            set { this._PKOC = value; }
        }
    }
}
