/*
 * Holds two types. The first is a serializable request carrying only an authorizer PIN string. The
 * second, PresenceMessage, bundles a cardholder ID with a BlePresenceRequest, cardholder and card
 * details, and an entry lockout code.
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    [DataContract]
    public class MyGaldarixTokenRequest
    {
        private string _AutorizerPin;
        [DataMember]
        public string AuthorizerPin
        {
            get { return this._AutorizerPin; }
            set { this._AutorizerPin = value; }
        }
    }

    /// <summary>
    /// Has no data-contract attributes. Each property is a plain get-and-set wrapper over its
    /// field, and none has a default beyond the type's own.
    /// </summary>
    public class PresenceMessage
    {
        private int _CardholderId;

        /// <summary>
        /// Holds the BlePresenceRequest itself, so its timestamp and beacon list are reached
        /// through this object.
        /// </summary>
        private BlePresenceRequest _Data;
        private CardholderDetails _CardholderData;
        private CardDetails _CardDetails;
        private EntryLockoutCode _entryLockoutCode;

        public int CardholderId
        {
            get { return this._CardholderId; }
            set { this._CardholderId = value; }
        }

        public BlePresenceRequest Data
        {
            get { return this._Data; }
            set { this._Data = value; }
        }
        public CardholderDetails CardHolderData
        {
            get { return this._CardholderData; }
            set { this._CardholderData = value; }
        }
        public CardDetails CardDetails
        {
            get { return this._CardDetails; }
            set { this._CardDetails = value; }
        }

        public EntryLockoutCode EntryLockoutCode
        {
            get { return this._entryLockoutCode; }
            set { this._entryLockoutCode = value; }
        }
    }
}
