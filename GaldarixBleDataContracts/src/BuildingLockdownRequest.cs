/*
 * Serializable request for a building lockdown or restore. It names the building by ID and number
 * and carries the user-entered PIN, a reader designator, an operator and the kind of action.
 * Setters store values unchanged.
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    [DataContract]
    public class BuildingLockdownRequest
    {
        private int _BuildingId;
        /// <summary>
        /// This field backs the BuildingNumber property, so the contract member is named
        /// BuildingNumber rather than after the field.
        /// </summary>
        private string _PublicUrl;
        private string _UserEnteredPin;
        private string _ReaderDesignator;
        private string _Operator;
        /// <summary>
        /// Starts as LockdownOrRestore.None, so an instance built in code asks for neither action
        /// until this is set.
        /// </summary>
        private LockdownOrRestore _lockdownOrRestore = LockdownOrRestore.None;

        [DataMember]
        public int BuildingId
        {
            get { return this._BuildingId; }
            set { this._BuildingId = value; }
        }
        [DataMember]
        public string BuildingNumber
        {
            get { return this._PublicUrl; }
            set { this._PublicUrl = value; }
        }
        [DataMember]
        public string UserEnteredPin
        {
            get { return this._UserEnteredPin; }
            set { this._UserEnteredPin = value; }
        }
        [DataMember]
        public string ReaderDesignator
        {
            get { return this._ReaderDesignator; }
            set { this._ReaderDesignator = value; }
        }
        [DataMember]
        public string Operator
        {
            get { return this._Operator; }
            set { this._Operator = value; }
        }
        [DataMember]
        public LockdownOrRestore LockdownOrRestore
        {
            get { return this._lockdownOrRestore; }
            set { this._lockdownOrRestore = value; }
        }
    }
}
