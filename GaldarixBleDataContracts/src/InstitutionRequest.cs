/*
 * Serializable request holding only a building ID, an int that is 0 until assigned.
 */
using System.Runtime.Serialization;
namespace Galdarix.Ble.DataContracts
{
    [DataContract]
    public class InstitutionRequest
    {
        private int _BuildingId;
        [DataMember]
        public int BuildingId
        {
            get { return this._BuildingId; }
            set { this._BuildingId = value; }
        }
    }
}
