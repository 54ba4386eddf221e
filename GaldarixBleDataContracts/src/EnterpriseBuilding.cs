/*
 * Serializable link between an enterprise ID and a building's number, address and ID.
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    [DataContract]
    public class EnterpriseBuilding
    {
        #region Properties

        [DataMember]
        public int EnterpriseID { get; set; }
        [DataMember]
        public string BuildingNumber { get; set; }
        [DataMember]
        public string BuildingAddress { get; set; }
        /// <summary>
        /// Here the building ID is a string, whereas Building.BuildingID is an int.
        /// </summary>
        [DataMember]
        public string BuildingID { get; set; }

        #endregion Properties
    }
}
