/*
 * ReaderSettings holds a reader's three RSSI thresholds, its reader type and its TxPower.
 * ReaderSettingsRequest inherits those members and adds a CallTemplate, an authorizer cardholder
 * ID, a reader ID and designator, and a string parameter map. Because the request derives from the
 * settings class, one request object carries both sets of members.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace Galdarix.Ble.DataContracts
{
    [DataContract]
    public class ReaderSettings
    {
        /// <summary>
        /// The three RSSI thresholds are short, so each holds -32768 to 32767, and all start at 0
        /// when unset.
        /// </summary>
        private short _FastScanRSSI;
        private short _PresenceRSSI;
        private short _ActionRSSI;
        private int _ReaderType;
        private int _TxPower;
        #region Properties
        [DataMember]
        public short FastScanRSSI
        {
            get { return this._FastScanRSSI; }
            set { this._FastScanRSSI = value; }
        }
        [DataMember]
        public short PresenceRSSI
        {
            get { return this._PresenceRSSI; }
            set { this._PresenceRSSI = value; }
        }
        [DataMember]
        public short ActionRSSI
        {
            get { return this._ActionRSSI; }
            set { this._ActionRSSI = value; }
        }
        [DataMember]
        public int ReaderType
        {
            get { return this._ReaderType; }
            set { this._ReaderType = value; }
        }
        [DataMember]
        public int TxPower
        {
            get { return this._TxPower; }
            set { this._TxPower = value; }
        }
        #endregion Properties
    }
    /// <summary>
    /// Inherits the settings members, so a request object can be passed wherever a ReaderSettings
    /// is expected.
    /// </summary>
    [DataContract]
    public class ReaderSettingsRequest : ReaderSettings
    {        
        private CallTemplate _Call;
        private int _AuthorizerCardholderId;
        private int _ReaderId;
        private string _Designator;
        /// <summary>
        /// Params is not created here, so it is null until a dictionary is assigned.
        /// </summary>
        private Dictionary<string, string> _Params;
        [DataMember]
        public CallTemplate Call
        {
            get { return this._Call; }
            set { this._Call = value; }
        }
        [DataMember]
        public int AuthorizerCardholderId
        {
            get { return this._AuthorizerCardholderId; }
            set { this._AuthorizerCardholderId = value; }
        }
        [DataMember]
        public int ReaderId
        {
            get { return this._ReaderId; }
            set { this._ReaderId = value; }
        }
        [DataMember]
        public string Designator
        {
            get { return this._Designator; }
            set { this._Designator = value; }
        }
        [DataMember]
        public Dictionary<string, string> Params
        {
            get { return this._Params; }
            set { this._Params = value; }
        }
    }
}
