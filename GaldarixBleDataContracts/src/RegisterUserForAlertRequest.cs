/*
 * Serializable request holding a single alert PIN string. The PIN is null until set and is not
 * checked for length or format.
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    [DataContract]
    public class RegisterUserForAlertRequest
    {
        #region Properties

        private string _AlertPin;        

        [DataMember]
        public string AlertPin
        {
            get { return this._AlertPin; }
            set { this._AlertPin = value; }
        }        

        #endregion Properties
    }
}
