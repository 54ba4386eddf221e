/*
 * Describes one presence report. BlePresenceRequest holds a string timestamp, an integer time-zone
 * offset and a list of BeaconDetail entries. Each entry gives a beacon's major and minor numbers,
 * its RSSI value and an optional Beacon object. Every member is a data member with a plain getter
 * and setter.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    [DataContract]
    public class BeaconDetail
    {
        /// <summary>
        /// Major and minor are ushort, so each holds 0 to 65535, and a negative or larger value
        /// cannot be assigned without a cast.
        /// </summary>
        private ushort _Minor;
        private ushort _Major;
        private int _RSSIValue;
        private Beacon _Beacon;

        [DataMember]
        public ushort Major
        {
            get { return this._Major; }
            set { this._Major = value; }
        }
        [DataMember]
        public ushort Minor
        {
            get { return this._Minor; }
            set { this._Minor = value; }
        }
        [DataMember]
        public int RSSIValue
        {
            get { return this._RSSIValue; }
            set { this._RSSIValue = value; }
        }
        [DataMember]
        public Beacon Beacon
        {
            get { return this._Beacon; }
            set { this._Beacon = value; }
        }

    }
    [DataContract]
    public class BlePresenceRequest
    {
        #region Properties

        private string _TimeStamp;
        private int _TimezoneOffset;
        /// <summary>
        /// The list is not created here, so BeaconDetails is null until a list is assigned.
        /// </summary>
        private List<BeaconDetail> _BeaconDetails;

        [DataMember]
        public string TimeStamp
        {
            get { return this._TimeStamp; }
            set { this._TimeStamp = value; }
        }

        [DataMember]
        public int TimezoneOffset
        {
            get { return this._TimezoneOffset; }
            set { this._TimezoneOffset = value; }
        }
        [DataMember]
        public List<BeaconDetail> BeaconDetails
        {
            get { return this._BeaconDetails; }
            set { this._BeaconDetails = value; }
        }        

        #endregion Properties
    }
}
