/*
 * Carries one Bluetooth LE advertisement found during a scan: the device, its signal strength, the
 * raw and parsed scan record, service UUID, a counter and beacon data.
 */
using System;
using Android.Bluetooth;
using alraVo.Common;
using quabeRa.BleHelper;

namespace quabeRa.Helper
{
    public class DeviceDiscoveredEventArgs : EventArgs
    {
        public BluetoothDevice Device { get; set; }
        public int Rssi { get; set; }
        public byte[] ScanRecord { get; set; }
        public ScanRecord ScanRecordDetails { get; set; }
        public string ServiceUUID { get; set; }
        public int ScanCounter { get; set; }
        public iBeaconData iBeaconData { get; set; }
    }
}
