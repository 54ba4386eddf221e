/*
 * Extends AlertRequest with a building ID, an emergency ID string and a safety status, all as data
 * members.
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    [DataContract]
    public class SafetyStatusRequest : AlertRequest
    {
        private int _BuildingId;
        private string _EmergencyId;
        [DataMember]
        public int BuildingId
        {
            get { return this._BuildingId; }
            set { this._BuildingId = value; }
        }
        [DataMember]
        public string EmergencyId {
            get { return this._EmergencyId; }
            set { this._EmergencyId = value; }
        }
        /// <summary>
        /// A public field rather than a property, initialized to NeedHelp for objects created with
        /// new.
        /// </summary>
        [DataMember]
        public SafetyStatus SafetyStatus = SafetyStatus.NeedHelp;
    }
}
