/*
 * Receives Android GATT callbacks for one Bluetooth reader, decides whether to retry, disconnect
 * or restart after connection failures, and hands the rest of the session to a protocol-specific
 * handler. A successful connection leads to OnServicesDiscovered, where findCharacteristic picks a
 * PKOC ECDHE, PKOC or legacy handler by which service the reader exposes and stores it in
 * bluetoothGattCallback. The read, write, MTU, descriptor and notification callbacks are then
 * forwarded to that handler. The reader's GattErrorCount is shared state: failed connections raise
 * it, any successful connection resets it on every whitelisted reader, and reaching
 * processFailedCountLimit triggers restartProcess. Most failure paths end in DisconnectGatt, which
 * closes the connection on the main thread and re-arms the service's scan and door timers.
 */
using System;
using System.Collections.Concurrent;
using Android.Bluetooth;
using System.Linq;
using Android.App;
using Android.OS;
using Android.Runtime;
using PerpetualEngine.Storage;
using Android.Content;
using alraVo.Common;
using quabeRa.Model;
using quabeRa.Base;
using System.Threading.Tasks;
using System.IO.Compression;
using quabeRa.Helper;
using Constants = quabeRa.Helper.Constants;

namespace quabeRa.BleHelper
{
    /// <summary>
    /// Class for Gatt communication of Bluetooth reader
    /// </summary>
    public class BleGattCallback : BluetoothGattCallback, Handler.ICallback
    {
        /// <summary>
        /// Count of GATT failures on this reader at which restartProcess runs; the checks use
        /// &gt;=, so a count of 5 or more triggers it.
        /// </summary>
        private const int processFailedCountLimit = 5;
        /// <summary>
        /// Reader whose error count, door time, PKOC flag and public key this callback reads and
        /// updates; it may be null, which the disconnect path checks.
        /// </summary>
        private BleReaderDetails readerObj = null;
        /// <summary>
        /// Protocol handler chosen by findCharacteristic; it stays null until a matching service is
        /// found, so the forwarding overrides depend on OnServicesDiscovered having succeeded
        /// first, and otherwise their catch blocks close the link.
        /// </summary>
        private BluetoothGattCallback bluetoothGattCallback = null;

        public BleGattCallback(BleReaderDetails bleReaderDetails)
        {
            readerObj = bleReaderDetails;
        }

        public override void OnConnectionStateChange(BluetoothGatt gatt, [GeneratedEnum] GattStatus status, [GeneratedEnum] ProfileState newState)
        {
            try
            {
                // The discovered-device list is emptied on every connection state change, on a
                // background task so this callback is not held up; a failure there is only logged.
                _ = Task.Factory.StartNew(() =>
                {
                    try
                    {
                        DiscoverDeviceList.Clear();
                    }
                    catch (Exception ex)
                    {
                        DroidUtilities.LogAnalytics(nameof(OnConnectionStateChange), ex.Message, LogType.Exception);
                    }
                });
                if (newState == ProfileState.Disconnected)
                {
                    DroidUtilities.LogAnalytics(DroidLogMethod.ONCONNECTIONSTATECHANGE, string.Format(DroidLogMessages.CONNECTIONSTATE, newState), LogType.Info);
                    // Once the count reaches the limit while the manager still reports a
                    // connection, scanning stops, the count goes back to zero, and the restart
                    // path runs before the link is torn down.
                    if (DroidBleManager.IsConnected && readerObj != null && readerObj.GattErrorCount >= processFailedCountLimit)
                    {
                        DroidUtilities.LogAnalytics(DroidLogMethod.ONCONNECTIONSTATECHANGE, string.Format(DroidLogMessages.GOTDISCONNECTEDCALLBACK, processFailedCountLimit), LogType.Info);
                        DroidBleManager.Current.StopScanningForDevices();
                        readerObj.GattErrorCount = 0;
                        restartProcess();
                        DisconnectGatt(gatt);
                    }
                    else
                    {
                        if (!DroidBleManager.IsConnected)
                        {
                            DroidUtilities.LogAnalytics(DroidLogMethod.ONCONNECTIONSTATECHANGE, "Connection not established.", LogType.Info);
                        }
                        else if (readerObj == null)
                        {
                            DisconnectGatt(gatt);
                            DroidUtilities.LogAnalytics(DroidLogMethod.ONCONNECTIONSTATECHANGE, "Gatt disconnected because of readerobj is null", LogType.Info);
                        }
                        else
                        {
                            // Worked example: a reader at count 0 goes to 1 and, if DoorWaitTime
                            // seconds have passed since DoorOpenTime and it is not a PKOC reader,
                            // reconnects once in place; a second disconnect makes it 2, skips the
                            // retry and falls through to DisconnectGatt.
                            readerObj.GattErrorCount = readerObj.GattErrorCount + 1;
                            if (readerObj.GattErrorCount < 2)
                            {
                                // A reconnect is tried only after the door wait window since
                                // DoorOpenTime has passed; inside the window the link is simply
                                // dropped.
                                if (readerObj.DoorOpenTime.AddSeconds(Constants.DoorWaitTime) < DateTime.Now)
                                {
                                    if (!readerObj.IsPKOCReader)
                                    {
                                        gatt.Connect();
                                        DroidUtilities.LogAnalytics(DroidLogMethod.ONCONNECTIONSTATECHANGE, "Retrying.. to make gatt connection", LogType.Info);
                                        // Returning here leaves the gatt object open for the
                                        // pending Connect instead of closing it.
                                        return;
                                    }
                                    else
                                    {
                                        DroidUtilities.LogAnalytics(DroidLogMethod.ONCONNECTIONSTATECHANGE, "It is a PKOC reader Hence not retrying", LogType.Info);
                                    }
                                }

                            }
                            DisconnectGatt(gatt);
                            return;

                        }

                    }
                }
                else
                {
                    DroidUtilities.LogAnalytics(DroidLogMethod.ONCONNECTIONSTATECHANGE, string.Format(DroidLogMessages.CONNECTIONSTATE, newState), LogType.Info);
                    // A non-zero status in any state other than Disconnected is treated as a GATT
                    // error.
                    if ((int)status != 0)
                    {
                        DroidUtilities.LogAnalytics(DroidLogMethod.ONCONNECTIONSTATECHANGE, string.Format(DroidLogMessages.GATTERROR, status.ToString()), LogType.Info);
                        // Status code 133 additionally shows a local notification and unregisters
                        // the managed device object from the runtime.
                        if ((int)status == 133)
                        {
                            DroidUtilities.ShowLocalNotification(DroidLogMessages.UNREGISTERDEVICE);
                            gatt.Device.UnregisterFromRuntime();
                        }
                        // Same limit check as in the disconnect branch, but here neither
                        // DisconnectGatt nor a return follows, so execution continues to the
                        // Connected check below.
                        if (DroidBleManager.IsConnected && readerObj != null && readerObj.GattErrorCount >= processFailedCountLimit)
                        {
                            DroidUtilities.LogAnalytics(DroidLogMethod.ONCONNECTIONSTATECHANGE, string.Format(DroidLogMessages.GOTDISCONNECTEDCALLBACK, processFailedCountLimit), LogType.Info);
                            DroidBleManager.Current.StopScanningForDevices();
                            readerObj.GattErrorCount = 0;
                            restartProcess();
                        }
                        else
                        {
                            // Below the limit, the failure is counted only while a connection is
                            // flagged and a reader is known; either way scanning stops and the
                            // link is closed.
                            if (DroidBleManager.IsConnected && readerObj != null)
                            {
                                readerObj.GattErrorCount = readerObj.GattErrorCount + 1;
                            }
                            DroidUtilities.LogAnalytics(DroidLogMethod.ONCONNECTIONSTATECHANGE, DroidLogMessages.DISPOSEGATTOBJECT, LogType.Info);
                            DroidBleManager.Current.StopScanningForDevices();
                            DisconnectGatt(gatt);
                            return;
                        }

                    }
                    if (newState == ProfileState.Connected)
                    {
                        if (DroidBleService.CustomReaderWhiteList != null)
                        {
                            // A successful connection clears the error count of every whitelisted
                            // reader, not only this one, so the retry and restart thresholds start
                            // afresh.
                            if (DroidBleService.CustomReaderWhiteList.Any(x => x.GattErrorCount > 0))
                            {
                                foreach (BleReaderDetails item in DroidBleService.CustomReaderWhiteList.Where(x => x.GattErrorCount > 0))
                                {
                                    item.GattErrorCount = 0;
                                }
                            }
                        }
                        DroidUtilities.LogAnalytics(DroidLogMethod.ONCONNECTIONSTATECHANGE, DroidLogMessages.DISCOVERSERVICES, LogType.Info);
                        DroidBleService.isVkkGiven = false;
                        Handler mainHandler = new Handler(Looper.MainLooper);
                        if (gatt != null)
                        {
                            // High connection priority is requested before discovery; discovery
                            // runs on a thread-pool task after a 2 ms pause, so this callback
                            // returns without waiting, and any exception there is only logged.
                            _ = gatt.RequestConnectionPriority(GattConnectionPriority.High);
                            Java.Lang.Thread.Sleep(2);
                            Task.Run(() => {
                                try
                                {
                                    gatt?.DiscoverServices();
                                }
                                catch (Exception ex)
                                {
                                    DroidUtilities.LogAnalytics(DroidLogMethod.ONCONNECTIONSTATECHANGE, ex.Message, LogType.Exception);
                                }
                            });
                        }
                        else
                        {
                            // With no gatt object, the service's scan and door timers are
                            // scheduled directly: the same calls DisconnectGatt makes in its
                            // finally block, but with 10 rather than 100 as the first scan
                            // argument.
                            DroidUtilities.LogAnalytics(DroidLogMethod.ONCONNECTIONSTATECHANGE, DroidLogMessages.GATTNULLSTARTSCN, LogType.Info);
                            DroidBleService.SetScanTimer(10, -1);
                            DroidBleService.SetDoorTimer(200, DroidBleService.DoorProcessInterval);
                           
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(DroidLogMethod.ONCONNECTIONSTATECHANGE, ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Teardown is posted to the main looper with a 20 ms delay, so this returns at once.
        /// Inside, IsConnected is cleared first, Disconnect is followed by a 200 ms pause on that
        /// thread before Close, and the finally block re-arms the service timers even when gatt is
        /// null or the calls throw.
        /// </summary>
        public void DisconnectGatt(BluetoothGatt gatt)
        {
            try
            {
                Handler mainHandler = new Handler(Looper.MainLooper);
                mainHandler.PostDelayed((new Java.Lang.Runnable(() => {
                    try
                    {
                        if (gatt != null)
                        {
                            DroidBleManager.IsConnected = false;

                            DroidUtilities.LogAnalytics(DroidLogMethod.DISCONNECTGATTS, DroidLogMessages.CALLGATTDISCONNECT, LogType.Info);
                            gatt.Disconnect();
                            Java.Lang.Thread.Sleep(200);
                            DroidUtilities.LogAnalytics(DroidLogMethod.DISCONNECTGATTS, DroidLogMessages.CALLGATTCLOSE, LogType.Info);
                            gatt.Close();
                            DroidUtilities.LogAnalytics(nameof(DisconnectGatt), "gatt.Close()", LogType.Info);
                        }
                    }
                    catch (Exception)
                    {
                        // If Disconnect throws, Close is skipped; the failure is logged at Info
                        // level and the timers still restart in finally.
                        DroidUtilities.LogAnalytics(DroidLogMethod.DISCONNECTGATTS, DroidLogMessages.ERRORINDISCONNECTINGGATT, LogType.Info);

                    }
                    finally
                    {
                        DroidUtilities.LogAnalytics(DroidLogMethod.DISCONNECTGATTS, DroidLogMessages.STARTSCN, LogType.Info);
                        DroidBleService.SetScanTimer(100, -1);
                        DroidBleService.SetDoorTimer(200, DroidBleService.DoorProcessInterval);
                    }

                })), 20);
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(DroidLogMethod.DISCONNECTGATTS, ex.Message, LogType.Exception);
            }
        }

        public override void OnServicesDiscovered(BluetoothGatt gatt, [GeneratedEnum] GattStatus status)
        {
            try
            {
                DroidUtilities.LogAnalytics(DroidLogMethod.ONSERVICESDISCOVERED, "In service discovered", LogType.Info);
                // Any non-zero discovery status drops the connection without choosing a handler.
                if ((int)status != 0)
                {
                    DisconnectGatt(gatt);
                    return;
                }

                // The lookup is tried twice against the same gatt; the link is closed only when
                // both attempts find neither known service.
                BluetoothGattService service = findCharacteristic(gatt);

                if (service == null)
                {
                    service = findCharacteristic(gatt);
                }

                if (service == null)
                {
                    DroidUtilities.LogAnalytics(DroidLogMethod.ONSERVICESDISCOVERED, DroidLogMessages.AGAINSERVICENULL, LogType.Info);
                    DisconnectGatt(gatt);
                    return;
                }

                // The handler that findCharacteristic stored for the discovered service now takes
                // over the protocol exchange.
                bluetoothGattCallback.OnServicesDiscovered(gatt, status);

            }
            catch (Exception e)
            {
                DroidUtilities.LogAnalytics(nameof(OnServicesDiscovered) + " : GattCallback", e.Message, LogType.Exception);
                DisconnectGatt(gatt);
            }
        }

        public override void OnCharacteristicWrite(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, [GeneratedEnum] GattStatus status)
        {
            try
            {
                // Write results go straight to the protocol handler without calling base; any
                // exception from it, including one from a null handler, closes the link.
                bluetoothGattCallback.OnCharacteristicWrite(gatt, characteristic, status);
            }
            catch (Exception e)
            {
                DroidUtilities.LogAnalytics(nameof(OnCharacteristicWrite) + " : GattCallback", e.Message, LogType.Exception);
                DisconnectGatt(gatt);
            }
        }
        public override void OnMtuChanged(BluetoothGatt gatt, int mtu, [GeneratedEnum] GattStatus status)
        {
            try
            {
                base.OnMtuChanged(gatt, mtu, status);
                bluetoothGattCallback.OnMtuChanged(gatt, mtu, status);
                DroidUtilities.LogAnalytics(nameof(OnMtuChanged) + " : GattCallback", "called", LogType.Info);
            }
            catch (Exception e)
            {
                DroidUtilities.LogAnalytics(nameof(OnMtuChanged) + " : GattCallback", e.Message, LogType.Exception);
                DisconnectGatt(gatt);
            }
        }

        public override void OnDescriptorWrite(BluetoothGatt gatt, BluetoothGattDescriptor descriptor, [GeneratedEnum] GattStatus status)
        {
            // Descriptor write handling runs on a thread-pool task so this callback returns at
            // once; exceptions are caught inside the task and close the link.
            Task.Run(() => {
                try
                {
                    base.OnDescriptorWrite(gatt, descriptor, status);
                    bluetoothGattCallback.OnDescriptorWrite(gatt, descriptor, status);
                }
                catch (Exception e)
                {
                    DroidUtilities.LogAnalytics(nameof(OnDescriptorWrite) + " : GattCallback", e.Message, LogType.Exception);
                    DisconnectGatt(gatt);
                }
            });
        }

        public override void OnCharacteristicRead(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, [GeneratedEnum] GattStatus status)
        {
            try
            {
                base.OnCharacteristicRead(gatt, characteristic, status);
                bluetoothGattCallback.OnCharacteristicRead(gatt, characteristic, status);
            }
            catch (Exception e)
            {
                DroidUtilities.LogAnalytics(nameof(OnCharacteristicRead) + " : GattCallback", e.Message, LogType.Exception);
                DisconnectGatt(gatt);
            }
        }

        public override void OnCharacteristicChanged(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic)
        {
            try
            {
                base.OnCharacteristicChanged(gatt, characteristic);
                bluetoothGattCallback.OnCharacteristicChanged(gatt, characteristic);
                DroidUtilities.LogAnalytics(nameof(OnCharacteristicChanged) + " : GattCallback", "called", LogType.Info);
            }
            catch (Exception e)
            {
                DroidUtilities.LogAnalytics(nameof(OnCharacteristicChanged) + " : GattCallback", e.Message, LogType.Exception);
                DisconnectGatt(gatt);
            }
        }

        /// <summary>
        /// Handler.ICallback hook that reports every message as handled without acting on it.
        /// </summary>
        public bool HandleMessage(Message msg)
        {
            return true;
        }

        #region Private Functions
        /// <summary>
        /// Chooses the protocol handler from the services the reader exposes and returns the
        /// service found, or null when neither known service is present; in that case
        /// bluetoothGattCallback keeps its previous value.
        /// </summary>
        BluetoothGattService findCharacteristic(BluetoothGatt gatt)
        {
            //Start PKOC ECDHE
            var service = gatt.GetService(Java.Util.UUID.FromString("41fb60a1-d4d0-4ae9-8cbb-b62b5ae81810"));

            // The first service combined with a non-empty PublicKey on the reader selects the
            // ECDHE variant; without a key, the same service selects plain PKOC.
            if (service != null && !string.IsNullOrEmpty(readerObj?.PublicKey))
            {
                //Start v2  
                bluetoothGattCallback = KPBLEGattCallbackFactory.GetInstance((int)GattCallBackType.PKOC_ECDHE, service, readerObj);
                DroidUtilities.LogAnalytics(nameof(OnServicesDiscovered) + " : GattCallback", "PKOC ECDHE service discovered", LogType.Info);
            }
            else if (service != null)
            {
                // Marking the reader as PKOC stops OnConnectionStateChange from attempting its
                // single in-place reconnect for this reader.
                readerObj.IsPKOCReader = true;
                //Start v1
                bluetoothGattCallback = KPBLEGattCallbackFactory.GetInstance((int)GattCallBackType.PKOC, service, readerObj);
                DroidUtilities.LogAnalytics(nameof(OnServicesDiscovered) + " : GattCallback", "PKOC service discovered", LogType.Info);
            }
            else
            {
                // This service is checked only when the first is absent; a match marks the reader
                // as non-PKOC, so reconnect retries stay allowed.
                service = gatt.GetService(Java.Util.UUID.FromString("ee1c7c8d-53fe-423d-a711-02cc30e089b1"));
                if (service != null)
                {
                    readerObj.IsPKOCReader = false;
                    //Older versioned signal reader
                    bluetoothGattCallback = KPBLEGattCallbackFactory.GetInstance((int)GattCallBackType.LEGACY, service, readerObj);
                    DroidUtilities.LogAnalytics(nameof(OnServicesDiscovered) + " : GattCallback", "Legacy service discovered", LogType.Info);
                }

            }
            return service;
        }

        /// <summary>
        /// Before any restart, saves the service's log queue under the Log key of the
        /// MkMobileStorage group, or an empty queue holding up to 500 entries when there is none;
        /// SetContext comes first so the storage has a context to write with.
        /// </summary>
        private void restartProcess()
        {
            try
            {
                SimpleStorage.SetContext(Application.Context);
                var tempLog = DroidBleService.logQueue != null ? DroidBleService.logQueue : new FixedSizedQueue<LogInfo>(500);

                SimpleStorage.EditGroup("MkMobileStorage")
                .Put("Log", tempLog);

                // With the screen on, a restart alert is posted to the main thread. With it off,
                // the process is killed and restarted, except on API 26 and above, where the
                // method only logs and returns.
                if (DroidBleService.IsScreenOn)
                {
                    DroidUtilities.LogAnalytics(DroidLogMethod.RESTARTPROCESS, DroidLogMessages.RESTARTINGSVC, LogType.Info);
                    Handler mainHandler = new Handler(Looper.MainLooper);
                    mainHandler.Post(new Java.Lang.Runnable(() =>
                    {

                        DroidUtilities.ShowProcessRestartAlert(ApplicationState.CurrentActivity, EnterpriseHelper.GetTextForCurrentEnterprise(Application.Context, 2131820550), DroidLogMessages.REFRESHKEY);
                    }));
                }
                else
                {
                    DroidUtilities.LogAnalytics(DroidLogMethod.RESTARTPROCESS, DroidLogMessages.RESTARTINGAPP, LogType.Info);
                    if ((int)Build.VERSION.SdkInt >= 26)
                    {
                        return;
                    }
                    DroidUtilities.KillProcessAndRestart(false);
                }

            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("RestartProcess", ex.Message, LogType.Exception);
            }


        }

        #endregion

    }
}
