/*
 * Filters Bluetooth LE scan results and handles scan failures. processScanResult drops weak or
 * invalid signals and any record that is neither a beacon nor a reader. While the screen is off it
 * also applies service-UUID and whitelist filters, then adds the surviving results to
 * DiscoverDeviceList and stamps the time on DroidBleManager. onScanFailed counts registration
 * failures in DeviceScanCallbackL and, on the third, restarts the app or the service depending on
 * API level and screen state.
 */
using System;
using System.Linq;
using Android.App;
using Android.Bluetooth;
using Android.Bluetooth.LE;
using Android.Content;
using Android.OS;
using alraVo.Common;
using quabeRa.Helper;
using Constants = quabeRa.Helper.Constants;
using quabeRa.Model;

namespace quabeRa.BleHelper.Util
{
    internal class BLEScanUtil
    {
        public static void processScanResult(Android.Bluetooth.LE.ScanResult result)
        {
            // The signal floor is -100 dBm with the screen on and -90 dBm with it off; for
            // example, a -95 result is kept only while the screen is on. A non-negative RSSI is
            // rejected as well.
            int rssi = DroidBleService.IsScreenOn ? -100 : -90;
            if (result.Rssi < rssi)
            {
                return;
            }
            else
            {
                if (result.Rssi >= 0)
                    return;
                byte[] scanRecord = result.ScanRecord.GetBytes();
                var mScanRecord = Utilities.ScanData(scanRecord);
                var detailBeacon = BeaconUtils.ParseBeaconData(scanRecord);
                // Non-beacon advertisements must parse into a scan record with a positive
                // ReaderId; beacons pass even when no reader record parses.
                if (!detailBeacon.IsBeacon)
                {
                    if (mScanRecord == null || mScanRecord.ReaderId <= 0)
                    {
                        return;
                    }
                }
                var isFeasyBeacon = detailBeacon?.IsBeacon == true && detailBeacon?.ProximityUUID?.Equals(Constants.FeasyBeaconProximityUUID, StringComparison.OrdinalIgnoreCase) == true;

                // With the screen off, everything except the configured beacon must carry a
                // service UUID from the service's list, compared ignoring case and checked only
                // when that list is non-empty. It must also match a whitelisted reader that is
                // assigned or has an overlay config type.
                if (!DroidBleService.IsScreenOn && !isFeasyBeacon)
                {
                    if (DroidBleService.ServiceUUIDs != null
                        && DroidBleService.ServiceUUIDs.Count > 0
                        && !DroidBleService.ServiceUUIDs.Contains(mScanRecord.ServiceUUID, StringComparer.InvariantCultureIgnoreCase))
                    {
                        return;
                    }
                    else if (DroidBleService.CustomReaderWhiteList != null && !DroidBleService.CustomReaderWhiteList.Any(x => x.ReaderId == mScanRecord.ReaderId && (x.IsAssigned || x.ConfigType.IsConfigReaderTypeOverlay())))
                    {
                        return;
                    }
                }
                // The stored entry reads the ScanRecord bytes again rather than reusing
                // scanRecord; ServiceUUID falls back to an empty string for beacons without a
                // reader record.
                DiscoverDeviceList.Add(new DeviceDiscoveredEventArgs
                {
                    Device = result.Device,
                    Rssi = result.Rssi,
                    ScanRecord = result.ScanRecord.GetBytes(),
                    ScanRecordDetails = mScanRecord,
                    ServiceUUID = mScanRecord != null ? mScanRecord.ServiceUUID : string.Empty,
                    iBeaconData = detailBeacon
                });
                DroidBleManager.LastDeviceFoundAt = DateTime.Now;
            }
        }
        public static void onScanFailed(int errorCode)
        {
            // Only registration failures are counted, and other error codes return without action;
            // each counted failure disposes the current GATT object, if there is one.
            if (errorCode == (int)ScanFailure.ApplicationRegistrationFailed)
            {
                DroidUtilities.LogAnalytics(DroidLogMethod.ONSCANFAILED, DroidLogMessages.SCANFAILURE, LogType.Info);
                DeviceScanCallbackL._scanFailedCounter++;
                if (DroidBleManager.Current != null && DroidBleManager.Current.BluetoothGatt != null)
                {
                    DroidBleManager.Current.BluetoothGatt.Dispose();
                }
                // On the third counted failure the counter resets to zero and a restart is
                // attempted. Nothing further happens on API 26 and above; with the screen off the
                // whole process restarts, and with it on the service is stopped and started 50 ms
                // apart.
                if (DeviceScanCallbackL._scanFailedCounter >= 3)
                {
                    DeviceScanCallbackL._scanFailedCounter = 0;
                    DroidUtilities.LogAnalytics(DroidLogMethod.ONSCANFAILED, string.Format(DroidLogMessages.SCREENSTATUS, DroidBleService.IsScreenOn), LogType.Info);
                    //Application is not restarted when it is work in android 8 or above
                    if ((int)Build.VERSION.SdkInt >= 26)
                    {
                        return;
                    }
                    else if (!DroidBleService.IsScreenOn)
                    {
                        DroidUtilities.LogAnalytics(DroidLogMethod.ONSCANFAILED, DroidLogMessages.RESTARTINGAPP, LogType.Info);
                        DroidUtilities.ShowLocalNotification(DroidLogMessages.RESTARTINGAPP);
                        var intent = new Intent(Android.App.Application.Context, typeof(AppRestartReceiver));
                        // On API 31 and above, an extra flag from PendingIntentsFlag is combined
                        // with UpdateCurrent, since Android there requires each PendingIntent to
                        // declare its mutability. The broadcast is scheduled as an exact wakeup
                        // alarm one second ahead, and then the current process kills itself.
                        var pendingIntent = (int)Build.VERSION.SdkInt >= 31
                            ? PendingIntent.GetBroadcast(Android.App.Application.Context, 1234, intent, PendingIntentFlags.UpdateCurrent | Helper.DroidUtilities.PendingIntentsFlag())
                            : PendingIntent.GetBroadcast(Android.App.Application.Context, 1234, intent, PendingIntentFlags.UpdateCurrent);
                        DroidUtilities.SetExactAndAllowWhileIdleCompact(Android.App.Application.Context.GetSystemService(Android.Content.Context.AlarmService) as AlarmManager, AlarmType.RtcWakeup, Java.Lang.JavaSystem.CurrentTimeMillis() + 1000, pendingIntent);
                        Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
                    }
                    else
                    {
                        DroidUtilities.LogAnalytics(DroidLogMethod.ONSCANFAILED, DroidLogMessages.RESTARTINGSVC, LogType.Info);
                        DroidUtilities.StopBleService();
                        System.Threading.Thread.Sleep(50);
                        DroidUtilities.StartBLEService();
                    }
                }
            }
        }
    }
}
