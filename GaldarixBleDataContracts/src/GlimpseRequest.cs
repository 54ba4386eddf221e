/*
 * Serializable request listing integer object IDs, together with a duration and an interval.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    [DataContract]
    public class GlimpseRequest
    {
        private List<int> _vObjectIds;
        private int _Duration;
        private int _Interval;
        [DataMember]
        public List<int> vObjectIds
        {
            get { return this._vObjectIds; }
            set { this._vObjectIds = value; }
        }
        [DataMember]
        public int Duration
        {
            get { return this._Duration; }
            set { this._Duration = value; }
        }
        /// <summary>
        /// Interval has no [DataMember] attribute, so serializers that follow the data-contract
        /// attributes neither write it nor read it.
        /// </summary>
        public int Interval
        {
            get { return this._Interval; }
            set { this._Interval = value; }
        }
    }
}
