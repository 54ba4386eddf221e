/*
 * Manages BLE scanning and GATT connections through one shared instance and a set of static flags
 * that the BLE service and receivers read. Starting and stopping a scan share one lock and the
 * IsScanStarted flag, so repeated calls do nothing. The callback type used depends on the API
 * level, and each stop also sets the service's next scan duration. ConnectToDevice marks a
 * connection as in progress, stops scanning, pushes the scan and door timers back, opens GATT on
 * the main looper, and in parallel decides whether the reader calls for an elevator call or a
 * remote unlock. ForceDisconnectGatt tears down a GATT connection that is still not connected.
 */
using Android.Bluetooth;
using Android.OS;
using quabeRa.BleHelper;
using quabeRa.Model;
using PerpetualEngine.Storage;
using Plugin.Connectivity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using alraVo.Common;
namespace quabeRa.Helper
{
    public class DroidBleManager
    {

        /// <summary>
        /// Tracks IsConnected. It holds the time the flag was last set true, or MinValue after it
        /// is cleared.
        /// </summary>
        public static DateTime LastConnectionRequestAt { get; set; }

        private static bool isConnected;
        /// <summary>
        /// Setting this flag also stamps LastConnectionRequestAt, so callers only assign the flag.
        /// For example, assigning false resets the timestamp to DateTime.MinValue.
        /// </summary>
        public static bool IsConnected
        {
            get { return isConnected; }
            set
            {
                isConnected = value;

                LastConnectionRequestAt = isConnected ? DateTime.Now : DateTime.MinValue;
            }
        }
        public static DroidBleManager Current { get; private set; }
        /// <summary>
        /// This holds the handle from the most recent ConnectGatt call. It is assigned on the main
        /// thread inside ConnectToDevice and read by ForceDisconnectGatt.
        /// </summary>
        public BluetoothGatt BluetoothGatt;

        private static bool isScanStarted = false;
        /// <summary>
        /// Like IsConnected, assigning this stamps LastScanStartedAt with now when true, or with
        /// MinValue when false.
        /// </summary>
        public static bool IsScanStarted
        {
            get { return isScanStarted; }
            set
            {
                isScanStarted = value;
                LastScanStartedAt = isScanStarted ? DateTime.Now : DateTime.MinValue;
            }
        }
        public static DateTime LastScanStartedAt { get; set; } = DateTime.MinValue;

        /// <summary>
        /// Reset to the scan start time in BeginScanningForDevices.
        /// </summary>
        public static DateTime LastDeviceFoundAt = DateTime.MinValue;
        /// <summary>
        /// Assigning IsScanStarted through the property also sets LastScanStartedAt to MinValue.
        /// The single instance is then created here, because the constructor is private.
        /// </summary>
        static DroidBleManager()
        {
            IsScanStarted = false;
            Current = new DroidBleManager();
        }

        private DroidBleManager()
        {
        }

        /// <summary>
        /// Scanning lock
        /// </summary>
        public static object BleScannerLocker = new object();

        public static DateTime lastCredentialsWrittenTime { get; set; } = DateTime.Now;
        /// <summary>
        /// Starts scanning for BLE devices.
        /// </summary>
        public void BeginScanningForDevices()
        {
            // The check and the update of IsScanStarted happen under the same lock in both begin
            // and stop, so two threads cannot both start, or both stop, a scan.
            lock (BleScannerLocker)
            {
                if (IsScanStarted)
                {
                    return;
                }

                // When a permission check fails, the method returns with IsScanStarted still
                // false, so a later call tries again.
                if (!CheckPermission())
                {
                    DroidUtilities.LogAnalytics("BeginScanningForDevices", "You haven't provided required location service permission!", Model.LogType.Info);
                    return;
                }

                if (!CheckBluetoothPermission())
                {
                    DroidUtilities.LogAnalytics("BeginScanningForDevices", "You haven't provided required bluetooth permission!", Model.LogType.Info);
                    return;
                }
                // API 21 and above use the newer scan callback, and older versions use the legacy
                // one. StopScanningForDevices makes the same choice, so each stop reaches the
                // callback that was started.
                if ((int)Build.VERSION.SdkInt >= 21)
                {
                    DeviceScanCallbackL.Current.StartScan();
                }
                else
                {
                    DeviceScanCallback.Current.StartScan();
                }

                LastDeviceFoundAt = DateTime.Now;
                // The flag is set only after StartScan returns. If StartScan throws, the flag
                // stays false.
                IsScanStarted = true;
            }
        }

        /// <summary>
        /// Stops the scanning process.
        /// </summary>
        public void StopScanningForDevices()
        {
            lock (BleScannerLocker)
            {
                if (!IsScanStarted)
                {
                    DroidUtilities.LogAnalytics("StopScanningForDevices", "Scanning not started yet", Model.LogType.Info);
                    return;
                }
                // The flag is cleared before the callback is stopped, so if StopScan throws, the
                // next begin call still starts a fresh scan.
                IsScanStarted = false;
                if ((int)Build.VERSION.SdkInt >= 21)
                {
                    // Only above API 23 is the next scan duration chosen. In low-power mode, a
                    // screen that lit up within the last 2 seconds gives 3000 ms, otherwise 8000
                    // ms. For example, brightening at 10:00:00 and stopping at 10:00:01 gives
                    // 3000.
                    if ((int)Build.VERSION.SdkInt > 23)
                    {
                        if (DroidUtilities.IsLowPowerModeEnabled(Android.App.Application.Context))
                        {
                            if (DroidBleService.ScreenBrightTime.AddSeconds(2) > DateTime.Now)
                            {
                                DroidBleService.scanTime = 3000;
                            }
                            else
                            {
                                DroidBleService.scanTime = 8000;
                            }
                        }
                        else
                        {
                            DroidBleService.scanTime = 8000;
                        }
                    }
                    DeviceScanCallbackL.Current.StopScan();
                }
                else
                {
                    DeviceScanCallback.Current.StopScan();
                }
                DroidUtilities.LogAnalytics("Stop Scanning", "Stop Scanning", Model.LogType.Info);
            }
        }

        /// <summary>
        /// Connects to ble device and performs read/write operations.
        /// </summary>
        /// <param name="device"></param>
        /// <param name="readerObj"></param>
        /// <returns></returns>
        public bool ConnectToDevice(BluetoothDevice device, BleReaderDetails readerObj)
        {
            // The IsConnected flag lets only one connection attempt proceed at a time. Later calls
            // get false while it is set.
            if (IsConnected)
            {
                return false;
            }

            IsConnected = true;

            if (device == null)
            {
                DroidUtilities.LogAnalytics("ConnectToDevice", "Trying to connect but the device returned is null", Model.LogType.Info);
                return false;
            }
            StopScanningForDevices();


            //Scan timer will be set for Connection Process. After connection process comple, scan timer will be reset to normal scan.
            //Screen ON Off broadcast will always try for resetting scan timer so connection process will always fail.

            DroidBleService.SetScanTimer(DroidBleService.BuildNumber > BuildVersionCodes.M ? 6000 : 3000, DroidBleService.scanTime);
            // Above API level M the door timer waits 6200 ms, just after the scan timer's 6000 ms.
            // Otherwise it waits 3300 ms against 3000 ms. Each second argument restores the
            // timer's normal interval afterwards.
            DroidBleService.SetDoorTimer(DroidBleService.BuildNumber > BuildVersionCodes.M ? 6200 : 3300, DroidBleService.DoorProcessInterval);

            DroidUtilities.LogAnalytics("ConnectToDevice", "Stopping timer for " + (DroidBleService.BuildNumber > BuildVersionCodes.M ? 5000 : 3000).ToString() + " ms to establish a GATT connection", Model.LogType.Info);
            try
            {
                // ConnectGatt is called from the main looper. Results arrive in a BleGattCallback
                // built around the reader details. autoConnect is false, so this is a direct
                // connect attempt.
                new Handler(Android.OS.Looper.MainLooper).Post(new Java.Lang.Runnable(() => {
                    try
                    {
                        DroidUtilities.LogAnalytics("ConnectToDevice", "Calling connect GATT function on Main thread", Model.LogType.Info);
                        var gattCallback = new BleGattCallback(readerObj);
                        if ((int)Build.VERSION.SdkInt >= 21)
                            BluetoothGatt = device.ConnectGatt(Android.App.Application.Context, false, gattCallback, BluetoothTransports.Le);
                        else
                            BluetoothGatt = device.ConnectGatt(Android.App.Application.Context, false, gattCallback);
                    }
                    catch (Exception ex)
                    {
                        DroidUtilities.LogAnalytics("ConnectToDevice", ex.Message, Model.LogType.Info);
                    }
                }));


                // This task starts right after the post and does not wait for the GATT connection.
                // The elevator call or remote unlock here runs alongside the connection attempt.
                Task.Factory.StartNew(async () =>
                {
                    try
                    {
                        if (readerObj == null)
                        {
                            DroidUtilities.LogAnalytics("ConnectToDevice", "No reader found. ", Model.LogType.Info);
                            return;
                        }

                        if (readerObj.NotifyDoorOpen == DoorAction.Alert)
                        {
                            DroidUtilities.LogAnalytics("ConnectToDevice", "This is an alert so not making an api call here. ", Model.LogType.Info);
                            return;
                        }

                        // This tells whether the reader's building has an install-mode
                        // subscription. Type CI hallway readers call the elevator only when such a
                        // subscription exists.
                        bool isTypeCIHallwayReader = DroidBleService.ReaderInstModeSubscription != null && DroidBleService.ReaderInstModeSubscription.Any(x => x.BuildingId == readerObj.BuildingId);
                        if (readerObj.IsDDHallwayReader)
                        {
                            return;
                        }
                        else if (readerObj.IsTypeCIHallwayReader && isTypeCIHallwayReader)
                        {
                            DroidElevatorHelper.CallElevator(readerObj);
                            return;
                        }

                        // Overlay-type readers stop here, so they get neither elevator calls nor
                        // remote unlocks.
                        if (CommonHelper.IsConfigReaderTypeOverlay(readerObj.ConfigType))
                        {
                            return;
                        }

                        if ((readerObj != null && readerObj.NotifyDoorOpen == DoorAction.DoorRelease) || readerObj.IsIntentGiven)
                        {
                            if (readerObj.IsDDHallwayReader || DroidElevatorHelper.IsTypeCIElevatorCarReader(readerObj))
                            {
                                return;
                            }

                            // Only a given intent or a tap-to-open leads to the remote unlock.
                            // Each attempt increments IntentStartedCounter before the counter is
                            // logged.
                            if (readerObj.IsIntentGiven || readerObj.ITappedToOpen)
                            {
                                DroidUtilities.LogAnalytics("ConnectToDevice", "IntentStartedCounter   " + ++readerObj.IntentStartedCounter, LogType.Info);
                                await DroidUtilities.BLERemoteUnlock(readerObj);
                            }
                        }


                    }
                    catch (Exception ex)
                    {
                        DroidUtilities.LogAnalytics("ConnectToDevice", ex.Message, Model.LogType.Exception);
                    }
                });


            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("ConnectToDevice", ex.Message, Model.LogType.Exception);
            }

            // Returns true once the attempt has been dispatched, even if the posted connect or the
            // task fails later.
            return true;
        }

        /// <summary>
        /// This function is used to forcefully disconnect the gatt since gatt does not disconnect unless it comes in connectable ble radius.
        /// </summary>
        public void ForceDisconnectGatt()
        {
            // Nothing is done when there is no GATT handle, or when the system reports that device
            // as connected. Only an attempt that is still not connected is disconnected and
            // closed.
            if (BluetoothGatt == null || (Android.App.Application.Context.GetSystemService(Android.Content.Context.BluetoothService) as BluetoothManager)?.GetConnectionState(BluetoothGatt.Device, ProfileType.Gatt) == ProfileState.Connected)
                return;
            DroidUtilities.LogAnalytics("DroidBleManager-ForceDisconnectGatt", "Calling Gatt Disconnect because GATT did not complete in 1500 ms", Model.LogType.Info);
            try
            {
                DroidUtilities.LogAnalytics("DroidBleManager-ForceDisconnectGatt", "Calling Gatt Disconnect", Model.LogType.Info);
                BluetoothGatt.Disconnect();
                DroidUtilities.LogAnalytics("DroidBleManager-ForceDisconnectGatt", "Calling Gatt Close", Model.LogType.Info);

                // After Close this GATT object cannot be reused. A new connection needs another
                // ConnectGatt call.
                BluetoothGatt.Close();
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("ForceDisconnectGatt", ex.Message, Model.LogType.Exception);
            }
        }

        /// <summary>
        /// Function to check location service runtime permission.
        /// </summary>
        /// <returns></returns>
        private bool CheckPermission()
        {
            try
            {
                // Location permissions are checked only from API 23 up to, but not including, S.
                // Both fine and coarse location must be granted.
                if ((int)Build.VERSION.SdkInt >= 23 && (int)Build.VERSION.SdkInt < (int)BuildVersionCodes.S) //M is 23
                {
                    var RequiredPermissions = new List<string>();
                    RequiredPermissions.Add(Android.Manifest.Permission.AccessFineLocation);
                    RequiredPermissions.Add(Android.Manifest.Permission.AccessCoarseLocation);

                    foreach (var p in RequiredPermissions)
                    {
                        if (Android.App.Application.Context?.CheckSelfPermission(p) != Android.Content.PM.Permission.Granted)
                        {
                            return false;
                        }

                    }
                }
            }
            catch (System.Exception ex)
            {
                DroidUtilities.LogAnalytics("CheckPermission", ex.Message, Model.LogType.Exception);
            }
            return true;
        }
        private bool CheckBluetoothPermission()
        {
            try
            {
                // On API S and above, the check uses the runtime Bluetooth permissions instead of
                // location.
                if ((int)Build.VERSION.SdkInt >= (int)BuildVersionCodes.S)
                {
                    if (Android.App.Application.Context?.CheckSelfPermission(Android.Manifest.Permission.BluetoothScan) != Android.Content.PM.Permission.Granted && Android.App.Application.Context?.CheckSelfPermission(Android.Manifest.Permission.BluetoothConnect) != Android.Content.PM.Permission.Granted)
                    {
                        return false;
                    }
                }
            }
            catch (System.Exception ex)
            {
                DroidUtilities.LogAnalytics("CheckBluetoothPermission", ex.Message, Model.LogType.Exception);
            }
            return true;
        }

    }
}
