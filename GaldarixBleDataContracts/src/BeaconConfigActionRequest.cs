/*
 * Serializable request carrying a single integer hot-spot mapping ID. The ID is 0 when never set,
 * and no range check is made.
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    [DataContract]
    public class BeaconConfigActionRequest
    {
        private int _HotSpotsToMapID;
        [DataMember]
        public int HotSpotsToMapID
        {
            get { return this._HotSpotsToMapID; }
            set { this._HotSpotsToMapID = value; }
        }        
    }
}
