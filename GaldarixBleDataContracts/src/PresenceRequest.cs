/*
 * Serializable request grouping a list of BlePresenceRequest reports with cardholder details and
 * card details.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    [DataContract]
    public class PresenceRequest
    {
        #region Properties

        /// <summary>
        /// Backs the BeaconList property, so the contract member is named BeaconList. The list is
        /// null until one is assigned.
        /// </summary>
        private List<BlePresenceRequest> _BleList;
        private CardholderDetails _CardholderDetails;
        private CardDetails _CardDetails;

        [DataMember]
        public List<BlePresenceRequest> BeaconList
        {
            get { return this._BleList; }
            set { this._BleList = value; }
        }
        [DataMember]
        public CardholderDetails CardholderDetails
        {
            get { return this._CardholderDetails; }
            set { this._CardholderDetails = value; }
        }
        [DataMember]
        public CardDetails CardDetails
        {
            get { return this._CardDetails; }
            set { this._CardDetails = value; }
        }
        #endregion Properties
    }
}
