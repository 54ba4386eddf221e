/*
 * Serializable location of a building, carrying its coordinates, identifying number and address,
 * per-platform radius values and an emergency contact number.
 */
using System;
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    [DataContract]
    public class BuildingLocation
    {
        #region Properties

        [DataMember]
        public int BuildingId { get; set; }
        [DataMember]
        public Decimal Latitude { get; set; }
        [DataMember]
        public Decimal Longitude { get; set; }
        [DataMember]
        public string BuildingAddress { get; set; }
        [DataMember]
        public string BuildingNumber { get; set; }
        /// <summary>
        /// iOS and Android get separate radius values, so each client reads its own field rather
        /// than a shared one.
        /// </summary>
        [DataMember]
        public int IosRadius { get; set; }
        [DataMember]
        public int AndroidRadius { get; set; }
        [DataMember]
        public string EmergencyNumber { get; set; }

        #endregion
    }
}
