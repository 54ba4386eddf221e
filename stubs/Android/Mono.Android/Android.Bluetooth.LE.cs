// Stand-in for Mono.Android's Android.Bluetooth.LE: the LE scanner, scan filters and settings, scan
// results and the parsed advertisement (scan record). Scans run on Android.StandIn.Radio.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.StandIn;

namespace Android.Bluetooth.LE
{
    /// <summary>
    /// Scans for LE advertisements.
    /// </summary>
    public sealed partial class BluetoothLeScanner : Java.Lang.Object
    {
        /// <summary>
        /// Int extra of a scan PendingIntent: the callback type.
        /// </summary>
        public const string ExtraCallbackType = "android.bluetooth.le.extra.CALLBACK_TYPE";

        /// <summary>
        /// Int extra of a scan PendingIntent: the error code.
        /// </summary>
        public const string ExtraErrorCode = "android.bluetooth.le.extra.ERROR_CODE";

        /// <summary>
        /// Parcelable-list extra of a scan PendingIntent: the results.
        /// </summary>
        public const string ExtraListScanResult = "android.bluetooth.le.extra.LIST_SCAN_RESULT";

        internal BluetoothLeScanner()
        {
        }

        /// <summary>
        /// Starts an unfiltered scan.
        /// </summary>
        public void StartScan(ScanCallback callback)
        {
            StartScan(null, null, callback);
        }

        /// <summary>
        /// Starts a scan; results that pass any of the filters (all results when there are none)
        /// come to callback.OnScanResult every ~150 ms while the device is in range.
        /// </summary>
        public void StartScan(IList<ScanFilter> filters, ScanSettings settings, ScanCallback callback)
        {
            if (!Radio.StartScan(callback, filters, settings))
            {
                Radio.Later(0, () => callback.OnScanFailed(ScanFailure.AlreadyStarted));
            }
        }

        /// <summary>
        /// Stops the scan of callback.
        /// </summary>
        public void StopScan(ScanCallback callback)
        {
            Radio.StopScan(callback);
        }

        /// <summary>
        /// Delivers batched results; the stand-in delivers every result at once, so there are none.
        /// </summary>
        public void FlushPendingScanResults(ScanCallback callback)
        {
        }
    }

    /// <summary>
    /// Receives scan results.
    /// </summary>
    public abstract partial class ScanCallback : Java.Lang.Object
    {
        /// <summary>
        /// One advertisement was seen.
        /// </summary>
        public virtual void OnScanResult(ScanCallbackType callbackType, ScanResult result)
        {
        }

        /// <summary>
        /// Batched results were delivered.
        /// </summary>
        public virtual void OnBatchScanResults(IList<ScanResult> results)
        {
        }

        /// <summary>
        /// The scan could not start.
        /// </summary>
        public virtual void OnScanFailed(ScanFailure errorCode)
        {
        }
    }

    /// <summary>
    /// Why OnScanResult was called.
    /// </summary>
    public enum ScanCallbackType
    {
        /// <summary>Every matching advertisement.</summary>
        AllMatches = 1,
        /// <summary>The first advertisement of a device.</summary>
        FirstMatch = 2,
        /// <summary>A device is no longer seen.</summary>
        MatchLost = 4,
    }

    /// <summary>
    /// Why a scan failed.
    /// </summary>
    public enum ScanFailure
    {
        /// <summary>A scan with this callback already runs.</summary>
        AlreadyStarted = 1,
        /// <summary>The app could not be registered.</summary>
        ApplicationRegistrationFailed = 2,
        /// <summary>Internal error.</summary>
        InternalError = 3,
        /// <summary>Not supported.</summary>
        FeatureUnsupported = 4,
        /// <summary>No hardware resources left.</summary>
        OutOfHardwareResources = 5,
        /// <summary>Started too often.</summary>
        ScanningTooFrequently = 6,
    }

    /// <summary>
    /// Scan duty cycle.
    /// </summary>
    public enum ScanMode
    {
        /// <summary>Only results of other apps' scans.</summary>
        Opportunistic = -1,
        /// <summary>Low power.</summary>
        LowPower = 0,
        /// <summary>Balanced.</summary>
        Balanced = 1,
        /// <summary>Always scanning.</summary>
        LowLatency = 2,
    }

    /// <summary>
    /// Settings of a scan.
    /// </summary>
    public sealed partial class ScanSettings : Java.Lang.Object
    {
        private ScanSettings(ScanMode scanMode)
        {
            ScanMode = scanMode;
        }

        /// <summary>
        /// The duty cycle.
        /// </summary>
        public ScanMode ScanMode { get; }

        /// <summary>
        /// Builds ScanSettings.
        /// </summary>
        public sealed partial class Builder : Java.Lang.Object
        {
            private ScanMode scanMode = ScanMode.LowPower;

            /// <summary>
            /// Sets the duty cycle.
            /// </summary>
            public Builder SetScanMode(ScanMode scanMode)
            {
                this.scanMode = scanMode;
                return this;
            }

            /// <summary>
            /// The settings.
            /// </summary>
            public ScanSettings Build()
            {
                return new ScanSettings(scanMode);
            }
        }
    }

    /// <summary>
    /// What an advertisement must contain to be reported; every criterion set must match.
    /// </summary>
    public sealed partial class ScanFilter : Java.Lang.Object
    {
        private ScanFilter()
        {
        }

        /// <summary>
        /// Service UUID the advertisement must list, or null.
        /// </summary>
        public ParcelUuid ServiceUuid { get; private set; }

        /// <summary>
        /// Bits of ServiceUuid that must match, or null for all.
        /// </summary>
        public ParcelUuid ServiceUuidMask { get; private set; }

        /// <summary>
        /// Manufacturer id whose data must match, or -1.
        /// </summary>
        public int ManufacturerId { get; private set; } = -1;

        /// <summary>
        /// Manufacturer data prefix to match.
        /// </summary>
        public byte[] GetManufacturerData()
        {
            return manufacturerData;
        }

        /// <summary>
        /// Bits of the manufacturer data that must match, or null for all.
        /// </summary>
        public byte[] GetManufacturerDataMask()
        {
            return manufacturerDataMask;
        }

        private byte[] manufacturerData;

        private byte[] manufacturerDataMask;

        /// <summary>
        /// Whether the advertisement passes this filter.
        /// </summary>
        internal bool Matches(ScanRecord record)
        {
            if (ServiceUuid != null)
            {
                var want = ServiceUuid.Uuid;
                var mask = ServiceUuidMask?.Uuid;
                bool found = record.ServiceUuids.Any(p => mask == null
                    ? p.Uuid.Equals(want)
                    : ((p.Uuid.MostSignificantBits ^ want.MostSignificantBits) & mask.MostSignificantBits) == 0
                      && ((p.Uuid.LeastSignificantBits ^ want.LeastSignificantBits) & mask.LeastSignificantBits) == 0);
                if (!found)
                {
                    return false;
                }
            }
            if (ManufacturerId >= 0)
            {
                var data = record.GetManufacturerSpecificData(ManufacturerId);
                if (data == null)
                {
                    return false;
                }
                if (manufacturerData != null)
                {
                    if (data.Length < manufacturerData.Length)
                    {
                        return false;
                    }
                    for (int i = 0; i < manufacturerData.Length; i++)
                    {
                        int m = manufacturerDataMask == null ? 0xFF : manufacturerDataMask[i];
                        if (((data[i] ^ manufacturerData[i]) & m) != 0)
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Builds a ScanFilter.
        /// </summary>
        public sealed partial class Builder : Java.Lang.Object
        {
            private readonly ScanFilter filter = new ScanFilter();

            /// <summary>
            /// The advertisement must list this service UUID.
            /// </summary>
            public Builder SetServiceUuid(ParcelUuid serviceUuid)
            {
                filter.ServiceUuid = serviceUuid;
                filter.ServiceUuidMask = null;
                return this;
            }

            /// <summary>
            /// The advertisement must list a service UUID equal to serviceUuid in the bits of uuidMask.
            /// </summary>
            public Builder SetServiceUuid(ParcelUuid serviceUuid, ParcelUuid uuidMask)
            {
                filter.ServiceUuid = serviceUuid;
                filter.ServiceUuidMask = uuidMask;
                return this;
            }

            /// <summary>
            /// The advertisement must carry manufacturer data of this id starting with data.
            /// </summary>
            public Builder SetManufacturerData(int manufacturerId, byte[] manufacturerData)
            {
                return SetManufacturerData(manufacturerId, manufacturerData, null);
            }

            /// <summary>
            /// The advertisement must carry manufacturer data of this id equal to data in the bits of mask.
            /// </summary>
            public Builder SetManufacturerData(int manufacturerId, byte[] manufacturerData, byte[] manufacturerDataMask)
            {
                if (manufacturerData != null && manufacturerDataMask != null && manufacturerDataMask.Length != manufacturerData.Length)
                {
                    throw new ArgumentException("size mismatch for manufacturerData and manufacturerDataMask");
                }
                filter.ManufacturerId = manufacturerId;
                filter.manufacturerData = manufacturerData;
                filter.manufacturerDataMask = manufacturerDataMask;
                return this;
            }

            /// <summary>
            /// The filter.
            /// </summary>
            public ScanFilter Build()
            {
                return filter;
            }
        }
    }

    /// <summary>
    /// One scan result: the device, its advertisement and the signal strength.
    /// </summary>
    public sealed partial class ScanResult : Java.Lang.Object
    {
        /// <summary>
        /// Creates a result.
        /// </summary>
        public ScanResult(BluetoothDevice device, ScanRecord scanRecord, int rssi, long timestampNanos)
        {
            Device = device;
            ScanRecord = scanRecord;
            Rssi = rssi;
            TimestampNanos = timestampNanos;
        }

        /// <summary>
        /// The advertising device.
        /// </summary>
        public BluetoothDevice Device { get; }

        /// <summary>
        /// The advertisement.
        /// </summary>
        public ScanRecord ScanRecord { get; }

        /// <summary>
        /// Received signal strength in dBm.
        /// </summary>
        public int Rssi { get; }

        /// <summary>
        /// When it was received, in nanoseconds since boot.
        /// </summary>
        public long TimestampNanos { get; }
    }

    /// <summary>
    /// An advertisement, parsed into its AD structures ([length][type][data]).
    /// </summary>
    public sealed partial class ScanRecord : Java.Lang.Object
    {
        private readonly byte[] bytes;

        private readonly List<ParcelUuid> serviceUuids = new List<ParcelUuid>();

        private readonly Dictionary<int, byte[]> manufacturerData = new Dictionary<int, byte[]>();

        private readonly Dictionary<ParcelUuid, byte[]> serviceData = new Dictionary<ParcelUuid, byte[]>();

        internal ScanRecord(byte[] bytes)
        {
            this.bytes = bytes;
            TxPowerLevel = int.MinValue;
            AdvertiseFlags = -1;
            int i = 0;
            while (bytes != null && i < bytes.Length)
            {
                int length = bytes[i];
                if (length == 0 || i + 1 + length > bytes.Length)
                {
                    break;
                }
                int type = bytes[i + 1];
                var data = new byte[length - 1];
                Array.Copy(bytes, i + 2, data, 0, data.Length);
                switch (type)
                {
                    case 0x01:
                        AdvertiseFlags = data.Length > 0 ? data[0] : -1;
                        break;
                    case 0x02:
                    case 0x03:
                        AddUuids(data, 2);
                        break;
                    case 0x04:
                    case 0x05:
                        AddUuids(data, 4);
                        break;
                    case 0x06:
                    case 0x07:
                        AddUuids(data, 16);
                        break;
                    case 0x08:
                    case 0x09:
                        DeviceName = System.Text.Encoding.UTF8.GetString(data);
                        break;
                    case 0x0A:
                        TxPowerLevel = data.Length > 0 ? (sbyte)data[0] : int.MinValue;
                        break;
                    case 0x16:
                        if (data.Length >= 2)
                        {
                            serviceData[new ParcelUuid(FromLittleEndian(data, 0, 2))] = data.Skip(2).ToArray();
                        }
                        break;
                    case 0xFF:
                        if (data.Length >= 2)
                        {
                            manufacturerData[data[0] | (data[1] << 8)] = data.Skip(2).ToArray();
                        }
                        break;
                }
                i += 1 + length;
            }
        }

        /// <summary>
        /// The advertised name, or null.
        /// </summary>
        public string DeviceName { get; }

        /// <summary>
        /// The advertised transmit power in dBm, or int.MinValue.
        /// </summary>
        public int TxPowerLevel { get; }

        /// <summary>
        /// The advertised flags, or -1.
        /// </summary>
        public int AdvertiseFlags { get; }

        /// <summary>
        /// The service UUIDs listed (16- and 32-bit ones expanded to 128 bits).
        /// </summary>
        public IList<ParcelUuid> ServiceUuids
        {
            get { return serviceUuids; }
        }

        /// <summary>
        /// The raw advertisement.
        /// </summary>
        public byte[] GetBytes()
        {
            return bytes;
        }

        /// <summary>
        /// The manufacturer data of the company id (without the id), or null.
        /// </summary>
        public byte[] GetManufacturerSpecificData(int manufacturerId)
        {
            return manufacturerData.TryGetValue(manufacturerId, out var data) ? data : null;
        }

        /// <summary>
        /// The service data of the service UUID, or null.
        /// </summary>
        public byte[] GetServiceData(ParcelUuid serviceDataUuid)
        {
            return serviceDataUuid != null && serviceData.TryGetValue(serviceDataUuid, out var data) ? data : null;
        }

        private void AddUuids(byte[] data, int size)
        {
            for (int i = 0; i + size <= data.Length; i += size)
            {
                serviceUuids.Add(new ParcelUuid(FromLittleEndian(data, i, size)));
            }
        }

        /// <summary>
        /// A UUID written least significant byte first, in 2, 4 or 16 bytes (short ones on the
        /// Bluetooth base UUID).
        /// </summary>
        private static Java.Util.UUID FromLittleEndian(byte[] data, int offset, int size)
        {
            if (size == 16)
            {
                long msb = 0;
                long lsb = 0;
                for (int k = 0; k < 8; k++)
                {
                    lsb |= (long)data[offset + k] << (8 * k);
                    msb |= (long)data[offset + 8 + k] << (8 * k);
                }
                return new Java.Util.UUID(msb, lsb);
            }
            long value = 0;
            for (int k = 0; k < size; k++)
            {
                value |= (long)data[offset + k] << (8 * k);
            }
            return new Java.Util.UUID((value << 32) | 0x1000L, unchecked((long)0x800000805F9B34FBUL));
        }
    }
}
