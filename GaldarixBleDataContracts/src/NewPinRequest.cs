/*
 * Serializable request carrying one new PIN as a string, so leading zeros are kept. The PIN is
 * null until set.
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    [DataContract]
    public class NewPinRequest
    {
        #region Properties

        private string _Pin;        

        [DataMember]
        public string Pin
        {
            get { return this._Pin; }
            set { this._Pin = value; }
        }        

        #endregion Properties
    }
}
