/*
 * Plain, unattributed report of one reader event. It holds beacon Major and Minor values, lock and
 * reader identity, signal strength, card holder and card details, and the phone's time, app and
 * OS. Times are sent as strings, not as DateTime.
 */
namespace Galdarix.Ble.DataContracts.Request
{
    public class ReportableRequest
    {
        /// <summary>
        /// Major and Minor are unsigned 16-bit values, ranging from 0 to 65535.
        /// </summary>
        public ushort Major { get; set; }
        public ushort Minor { get; set; }
        public string LockSerial { get; set; }
        public string ReaderDesignator { get; set; }
        public string CommunityNumber { get; set; }
        public int Rssi { get; set; }

        public CardholderDetails CardholderDetails { get; set; }
        public CardDetails CardDetails { get; set; }
        public int TimezoneOffset { get; set; }
        public bool SequenceReset { get; set; }

        /// <summary>
        /// Starts at EntryLockoutCode.NONE, so a report built without setting the property carries
        /// NONE.
        /// </summary>
        private EntryLockoutCode _entryLockoutCode = EntryLockoutCode.NONE;

        /// <summary>
        /// Reads and writes the backing field directly, with no checks on the value.
        /// </summary>
        public EntryLockoutCode EntryLockoutCode
        { 
            get
            { 
                return _entryLockoutCode; 
            }

            set
            { 
                _entryLockoutCode = value; 
            }
        }
        public string DeviceTime { get; set; }
        public string AppVersion { get; set; }
        public string PhoneModel { get; set; }
        public string OSVersion { get; set; }
        public string CommunityCurrentTime { get; set; }
        public int ReaderInstId { get; set; }        
    }
}
