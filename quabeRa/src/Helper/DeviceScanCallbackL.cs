/*
 * Drives the newer Bluetooth LE scanner API through the shared Current instance. StartScan builds
 * a filter list from the service UUID, subscription and beacon state held on DroidBleService, then
 * starts a low-latency scan. StopScan flushes, stops and cancels discovery. Every scanner callback
 * moves its work onto a thread-pool task, so the Bluetooth callback returns at once and exceptions
 * are logged instead of escaping. Single and batched results go to BLEScanUtil.processScanResult,
 * and failures go to BLEScanUtil.onScanFailed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Bluetooth;
using Android.Bluetooth.LE;
using Android.OS;
using quabeRa.BleHelper.Util;
using quabeRa.Model;

using System.Threading.Tasks;
using Android.Database.Sqlite;
using alraVo.Common;
using quabeRa.BleHelper;

namespace quabeRa.Helper
{
    public class DeviceScanCallbackL : Android.Bluetooth.LE.ScanCallback
    {
        public static DeviceScanCallbackL Current { get; private set; }

        static DeviceScanCallbackL()
        {
            Current = new DeviceScanCallbackL();
        }

        private DeviceScanCallbackL()
        {
        }

        public static int _scanFailedCounter = 0;

        public override void OnScanResult(ScanCallbackType callbackType, ScanResult result)
        {
            Task.Run(() =>
            {
                try
                {
                    BLEScanUtil.processScanResult(result);
                }
                catch (Exception ex)
                {
                    DroidUtilities.LogAnalytics(DroidLogMethod.ONSCANRESULT, ex.Message, LogType.Info);
                }
            });
        }

        /// <summary>
        /// Each result has its own try block, so one result that throws does not stop the rest of
        /// the batch.
        /// </summary>
        public override void OnBatchScanResults(IList<ScanResult> results)
        {
            Task.Run(() =>
            {
                try
                {
                    foreach (ScanResult sr in results)
                    {
                        try
                        {
                            BLEScanUtil.processScanResult(sr);
                        }
                        catch (Exception ex)
                        {
                            DroidUtilities.LogAnalytics(DroidLogMethod.ONBATCHSCANRESULTS, ex.Message, LogType.Info);
                        }
                    }
                }
                catch (Exception e)
                {
                    DroidUtilities.LogAnalytics(DroidLogMethod.ONBATCHSCANRESULTS, e.Message, LogType.Info);
                }
            });
        }

        public override void OnScanFailed(ScanFailure errorCode)
        {
            Task.Run(() =>
            {
                try
                {
                    if ((BluetoothAdapter.DefaultAdapter != null) && (BluetoothAdapter.DefaultAdapter.BluetoothLeScanner != null))
                    {
                        // Pending results are flushed before the failure code is passed on as an
                        // int.
                        BluetoothAdapter.DefaultAdapter.BluetoothLeScanner.FlushPendingScanResults(this);
                    }
                    BLEScanUtil.onScanFailed((int)errorCode);
                }
                catch (Exception ex)
                {
                    DroidUtilities.LogAnalytics(DroidLogMethod.ONSCANFAILED, ex.Message, LogType.Info);
                }
            });
        }

        public void StartScan()
        {
            try
            {
                ScanSettings.Builder scanSettings = new ScanSettings.Builder();
                scanSettings.SetScanMode(Android.Bluetooth.LE.ScanMode.LowLatency);
                ScanSettings settings = scanSettings.Build();

                List<ScanFilter> filterList = new List<ScanFilter>();
               
                // One filter is added per configured service UUID. ParcelUuid.FromString throws on
                // a malformed string; the outer catch then logs it and no scan is started.
                if (DroidBleService.ServiceUUIDs != null && DroidBleService.ServiceUUIDs.Count > 0)
                    foreach (string uuid in DroidBleService.ServiceUUIDs)
                    {
                        ScanFilter.Builder filter = new ScanFilter.Builder();
                        filter.SetServiceUuid(ParcelUuid.FromString(uuid));
                        filterList.Add(filter.Build());

                    }

                // A proximity beacon filter is added only when a reader subscription has the smart
                // elevator module id. A null subscription list compares as not true and adds
                // nothing.
                if (DroidBleService.ReaderInstModeSubscription?.Any(x => (x.ModuleId == Constants.SmartElevatorModuleID)) == true)
                {
                    ScanFilter feasyFilter = BeaconUtils.getScanFilter(Constants.FeasyBeaconProximityUUID);
                    filterList.Add(feasyFilter);
                }

             
                // Because && binds tighter than ||, this reads as (continuous scanning and screen
                // on) or beacon scanning. For example, beacon scanning alone with the screen off
                // still adds the beacon filter.
                if (DroidBleService.IsContinueScanning && DroidBleService.IsScreenOn || DroidBleService.IsScanForBeacons)
                {
                    ScanFilter.Builder filterBeacon = new ScanFilter.Builder();
                    filterBeacon.SetServiceUuid(ParcelUuid.FromString(Constants.DroidBeaconUUID));
                    filterList.Add(filterBeacon.Build());
                }


                // Android reports a result when it matches any one filter in the list, so each
                // added filter widens what is delivered.
                DroidBluetoothManager.Instance.BluetoothAdapter.BluetoothLeScanner.StartScan(filterList, settings, this);

                DroidUtilities.LogAnalytics(DroidLogMethod.STARTSCAN, string.Format(DroidLogMessages.ISSCREENON, DroidBleService.IsScreenOn), LogType.Info);
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(DroidLogMethod.STARTSCAN, ex.Message, LogType.Exception);
            }
        }

        public void StopScan()
        {
            try
            {
                // The calls are skipped when the adapter or its LE scanner is null, as the scanner
                // is when Bluetooth is off.
                if ((DroidBluetoothManager.Instance.BluetoothAdapter != null) && (DroidBluetoothManager.Instance.BluetoothAdapter.BluetoothLeScanner != null))
                {
                    DroidBluetoothManager.Instance.BluetoothAdapter.BluetoothLeScanner.FlushPendingScanResults(this);
                    DroidBluetoothManager.Instance.BluetoothAdapter.BluetoothLeScanner.StopScan(this);
                    DroidBluetoothManager.Instance.BluetoothAdapter.CancelDiscovery();
                    
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(DroidLogMethod.STOPSCAN, ex.Message, LogType.Info);
            }
        }
    }
}
