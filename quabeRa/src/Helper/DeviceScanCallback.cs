/*
 * Filters legacy Bluetooth LE scan results and collects the ones that come from known readers. One
 * instance, created on first use of Current, is passed to StartLeScan and StopLeScan on the
 * adapter taken from DroidBluetoothManager. Each advertisement reaching OnLeScan is checked for
 * signal strength and parsed into a ScanRecord. While the screen is off it is also checked against
 * the service UUIDs and the whitelist. A result that passes is appended to DiscoverDeviceList, and
 * the time it was found is recorded on DroidBleManager.
 */
using Android.App;
using Android.Bluetooth;
using Android.Bluetooth.LE;
using alraVo.Common;
using quabeRa.BleHelper;
using quabeRa.Model;
using System;
using System.Linq;
using ScanRecord = alraVo.Common.ScanRecord;

namespace quabeRa.Helper
{
    /// <summary>
    /// Custom listener class
    /// </summary>
    public class DeviceScanCallback : Java.Lang.Object, BluetoothAdapter.ILeScanCallback, Android.OS.Handler.ICallback
    {
        //BluetoothAdapter.ILeScanCallback Interface
        public static DeviceScanCallback Current { get; private set; }

        static DeviceScanCallback()
        {
            Current = new DeviceScanCallback();
        }

        BluetoothAdapter BluetoothAdapter;
        private DeviceScanCallback()
        {
            BluetoothAdapter = DroidBluetoothManager.Instance.BluetoothAdapter;
        }

        /// Skip filtering the addresses for custom layout, as we are scanning only our authorized readers

        public void OnLeScan(BluetoothDevice device, int rssi, byte[] scanRecord)
        {
            try
            {
                // Code to avoid regular interruption by other reader Popup.
                int rssiCheck = DroidBleService.IsScreenOn ? -100 : -90;

                // With the screen on, signals down to -100 dBm pass; with it off, only down to
                // -90. For example, an RSSI of -95 is kept in the first case and dropped in the
                // second.
                if (rssi < rssiCheck) return;


                // An RSSI of 0 or above is discarded as well.
                if (rssi >= 0) return;

                ScanRecord scanRecordDetails = Utilities.ScanData(scanRecord);

                // Only records that parse and carry a positive reader id go on.
                if (scanRecordDetails == null || scanRecordDetails.ReaderId <= 0) return;


                // With the screen off, two checks apply. The record must match one of the service
                // UUIDs, ignoring case, whenever that list is non-empty. Its reader must also be
                // in the whitelist and be either assigned or of overlay config type; a null
                // whitelist lets every reader through.
                if (!DroidBleService.IsScreenOn)
                {

                    //No ConfigType filter here, so that access is also performed on Overlay readers.
                    if (DroidBleService.ServiceUUIDs != null && DroidBleService.ServiceUUIDs.Count > 0 && !DroidBleService.ServiceUUIDs.Contains(scanRecordDetails.ServiceUUID, StringComparer.InvariantCultureIgnoreCase)) return;

                    if (DroidBleService.CustomReaderWhiteList != null && !DroidBleService.CustomReaderWhiteList.Any(x => x.ReaderId == scanRecordDetails.ReaderId && (x.IsAssigned || CommonHelper.IsConfigReaderTypeOverlay(x.ConfigType)))) return;
                }



                DiscoverDeviceList.Add(new DeviceDiscoveredEventArgs { Device = device, Rssi = rssi, ScanRecord = scanRecord, ScanRecordDetails = scanRecordDetails, ServiceUUID = scanRecordDetails?.ServiceUUID ?? string.Empty });
                DroidBleManager.LastDeviceFoundAt = DateTime.Now;
            }
            catch (Exception e)
            {
                Android.Util.Log.Debug("DeviceScanCallback", "Exception:" + e.Message);
            }
        }

        /// <summary>
        /// If StartLeScan reports failure, the adapter is fetched again from the system Bluetooth
        /// service so that the next call uses it. This call itself does not retry.
        /// </summary>
        public void StartScan()
        {
            if (BluetoothAdapter != null)
                if (!BluetoothAdapter.StartLeScan(this))
                {
                    BluetoothManager bluetoothManager = (BluetoothManager)Application.Context.GetSystemService("bluetooth");
                    BluetoothAdapter = bluetoothManager.Adapter;
                }


        }


        public void StopScan()
        {
            try
            {
                if (BluetoothAdapter != null)
                    BluetoothAdapter.StopLeScan(this);
            }
            catch (Exception e)
            {
                Android.Util.Log.Debug("DeviceScanCallback", "Exception:" + e.Message);
            }
        }

        public bool HandleMessage(Android.OS.Message msg)
        {
            return true;
        }
    }
}
