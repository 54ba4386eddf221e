/*
 * Serializable request wrapping one string message. The message is null unless set and is passed
 * through unchanged.
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    [DataContract]
    public class BleLogRequest
    {        
        private string _Message;

        [DataMember]
        public string Message
        {
            get { return this._Message; }
            set { this._Message = value; }
        }       
    }
}
