/*
 * Serializable request holding one notification ID as a string. The ID is returned exactly as
 * stored and is null until set.
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    [DataContract]
    public class PushNotificationDetailRequest
    {
        private string _NotificationID;

         [DataMember]
        public string NotificationID
        {
            get { return this._NotificationID; }
            set { this._NotificationID = value; }
        }
    }
}
