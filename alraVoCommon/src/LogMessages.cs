/*
 * Pairs log message prefixes with log method names that share the same member names. Each
 * LogMessages text ends in a colon and a space, so an RSSI value or a door status can be appended.
 */
using System;

namespace alraVo.Common
{
    public static class LogMessages
    {
        public const string Presence = "Presence characteristic wrote on RSSI : ";
        public const string FastScan = "Fast Scan Started on RSSI : ";
        public const string Action = "Action taken on RSSI : ";
        public const string WroteCharacteristic = "Door characteristic worte on RSSI : ";

        /// <summary>
        /// A door status reported by the EP reader is appended after this prefix.
        /// </summary>
        public const string DoorStatus = "Door Status from EP Reader : ";
    }
    public static class LogMethodName
    {
        public const string Presence = "Presence";
        public const string FastScan = "FastScan";
        public const string Action = "Action";
        public const string WroteCharacteristic = "WroteCharacteristic";

        public const string DoorStatus = "DoorStatus";
    }
}
