/*
 * Obsolete alert request carrying a beacon reading (Major, Minor, Rssi), the sender's card and
 * name details, a building number and several time values. Any code that uses it gets a compiler
 * warning pointing to AlertRequest.
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    [DataContract]
    [System.Obsolete("This contract is obselete. Use the new AlertRequest to send alert messages")]
    public class SendAlertRequest
    {
        /// <summary>
        /// Starts as EntryLockoutCode.NONE for instances built with new. DataContractSerializer
        /// skips field initializers when deserializing, so with that serializer an omitted member
        /// leaves the enum's zero value instead.
        /// </summary>
        private EntryLockoutCode _entryLockoutCode = EntryLockoutCode.NONE;

        [DataMember]
        public string VirtualCard { get; set; }

        /// <summary>
        /// ushort limits Major and Minor to 0 through 65535.
        /// </summary>
        [DataMember]
        public ushort Major { get; set; }

        [DataMember]
        public ushort Minor { get; set; }

        [DataMember]
        public int Rssi { get; set; }

        [DataMember]
        public string FirstName { get; set; }

        [DataMember]
        public string LastName { get; set; }

        [DataMember]
        public string BuildingNumber { get; set; }

        [DataMember]
        public System.DateTime TimeStamp { get; set; }

        [DataMember]
        public int TimezoneOffset { get; set; }

        [DataMember]
        public string CardID { get; set; }

        [DataMember]
        public string ExternalNumber { get; set; }

        [DataMember]
        public int CardholderID { get; set; }

        [DataMember]
        public int CardholderInstId { get; set; }

        /// <summary>
        /// short limits SequenceNumber to -32768 through 32767.
        /// </summary>
        [DataMember]
        public short SequenceNumber { get; set; }

        [DataMember]
        public EntryLockoutCode EntryLockoutCode
        {
            get { return _entryLockoutCode; }
            set { _entryLockoutCode = value; }
        }

        [DataMember]
        public string DeviceTime { get; set; }
    }
}
