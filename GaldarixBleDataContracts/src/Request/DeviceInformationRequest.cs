/*
 * Gathers one device's state into a request: carrier and OS strings, ushort Major and Minor values
 * with an integer Rssi, decimal coordinates, last reader details, nested cardholder and card
 * objects, and many app and settings flags carried as strings. Only DataMember properties are
 * serialized, so CardHolderId is never read from the input and stays 0 unless code sets it after
 * deserialization.
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts.Request
{
    [DataContract]
    public class DeviceInformationRequest
    {
        [DataMember]
        public string Carrier { get; set; }

        [DataMember]
        public string OsVersion { get; set; }

        [DataMember]
        public string Device { get; set; }

        /// <summary>
        /// Time values here are strings, so no date parsing or time zone conversion happens on
        /// deserialization; TimezoneOffset travels separately as an integer.
        /// </summary>
        [DataMember]
        public string DeviceTime { get; set; }

        /// <summary>
        /// ushort limits Major and Minor to 0 through 65535; a negative or larger input value fails
        /// to deserialize.
        /// </summary>
        [DataMember]
        public ushort Major { get; set; }

        [DataMember]
        public ushort Minor { get; set; }

        [DataMember]
        public int Rssi { get; set; }

        [DataMember]
        public int TimezoneOffset { get; set; }

        /// <summary>
        /// decimal keeps the coordinates exactly as sent instead of rounding them to binary
        /// floating point.
        /// </summary>
        [DataMember]
        public decimal Latitude { get; set; }

        [DataMember]
        public decimal Longitude { get; set; }

        [DataMember]
        public int ReaderId { get; set; }

        [DataMember]
        public string LastReaderName { get; set; }

        [DataMember]
        public string LastReaderUsedTime { get; set; }

        /// <summary>
        /// Nested contracts stay null when absent from the input, and reading their members then
        /// throws.
        /// </summary>
        [DataMember]
        public CardholderDetails CardholderDetails { get; set; }

        [DataMember]
        public CardDetails CardDetails { get; set; }

        /// <summary>
        /// Because CardHolderId may not come in the request object,
        /// we need to ignore this property from serialization.
        /// </summary>
        [IgnoreDataMember]
        public int CardHolderId { get; set; }

        [DataMember]
        public string AppRegistrationTime { get; set; }

        [DataMember]
        public string AppLaunchTime { get; set; }

        [DataMember]
        public string UserSwipeOff { get; set; }

        [DataMember]
        public string LastWhiteListUpdate { get; set; }

        /// <summary>
        /// These settings flags are strings rather than bools, so their values are neither checked
        /// nor normalized here.
        /// </summary>
        [DataMember]
        public string LocationServices { get; set; }

        [DataMember]
        public string AllowLocationAccess { get; set; }

        [DataMember]
        public string BackgroundRefresh { get; set; }

        [DataMember]
        public string LowPowerModeEnabled { get; set; }

        [DataMember]
        public string WiFiStatus { get; set; }

        [DataMember]
        public string WiFiInternetStatus { get; set; }

        [DataMember]
        public string AssignedEnterprisesAndReaders { get; set; }

        [DataMember]
        public string BldgLocations { get; set; }

        [DataMember]
        public string BuildingIds { get; set; }

    }
}
