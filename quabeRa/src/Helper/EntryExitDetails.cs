/*
 * Serializable records of entry or exit events at a beacon-identified reader. Each holds a status
 * string, time, Major and Minor, RSSI and lockout code. FailedEntryExitDetails repeats those
 * fields and adds an offset, the device time as text, a retry counter, a failure flag, a message,
 * and the building number and id.
 */
using System;

namespace quabeRa.Helper
{
    [Serializable]
    public class EntryExitDetails
    {
        public string Status { get; set; }

        public DateTime DateTime { get; set; }

        public ushort Major { get; set; }

        public ushort Minor { get; set; }

        public int Rssi { get; set; }

        public int LockOutCode { get; set; }
    }

    [Serializable]
    public class FailedEntryExitDetails
    {
        public string Status { get; set; }

        public DateTime DateTime { get; set; }

        public ushort Major { get; set; }

        public ushort Minor { get; set; }

        public int Rssi { get; set; }

        public int LockOutCode { get; set; }

        public int Offset { get; set; }

        public string DeviceTime { get; set; }

        public int RetryCounter { get; set; }

        public bool IsFailed { get; set; }

        public string Message { get; set; }

        public string BuildingNumber { get; set; }

        public int BuildingId { get; set; }
    }
}
