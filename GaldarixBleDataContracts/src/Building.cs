/*
 * Serializable building record with an integer ID, a number string and an address; only
 * DataMember-marked properties are serialized.
 */
using System;
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    [DataContract]
    public class Building
    {
        #region Properties
        [DataMember]
        public int BuildingID { get; set; }
        [DataMember]
        public String BldgNum { get; set; }
        [DataMember]
        public String BuildingAddress { get; set; }
        #endregion Properties
    }
}
