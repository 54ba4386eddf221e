/*
 * Serializable request that pairs an integer hot-spot mapping ID with a beacon's factory ID, its
 * integer beacon type and its configuration text. All values are stored and returned unchanged.
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    [DataContract]
    public class BeaconConfigRequest
    {
        private int _HotSpotsToMapID;
        private string _FactoryID;
        /// <summary>
        /// An int rather than an enum, so any integer is accepted, and the value is 0 when unset.
        /// </summary>
        private int _BeaconType;
        private string _BeaconConfiguration;
        [DataMember]
        public int HotSpotsToMapID
        {
            get { return this._HotSpotsToMapID; }
            set { this._HotSpotsToMapID = value; }
        }
        [DataMember]
        public string FactoryID
        {
            get { return this._FactoryID; }
            set { this._FactoryID = value; }
        }
        [DataMember]
        public int BeaconType
        {
            get { return this._BeaconType; }
            set { this._BeaconType = value; }
        }
        [DataMember]
        public string BeaconConfiguration
        {
            get { return this._BeaconConfiguration; }
            set { this._BeaconConfiguration = value; }
        }        
    }
}
